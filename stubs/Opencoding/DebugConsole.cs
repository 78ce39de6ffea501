// Stand-in for Opencoding.Console.DebugConsole (Opencoding Debug Console): the in-game console component.
using Opencoding.CommandHandlerSystem;
using UnityEngine;

namespace Opencoding.Console
{
    public class DebugConsole : MonoBehaviour
    {
        public static DebugConsole Instance { get; private set; }

        private void Awake() => Instance = this;

        /// <summary>
        /// Host-facing (not the real console's API): runs a typed command line against the registered
        /// command handlers and returns the output, for the host to print. Refused, doing nothing,
        /// while there is no console or it is disabled.
        /// </summary>
        public static string Run(string commandLine)
        {
            return Instance == null || !Instance.enabled
                ? "Console disabled, command refused: " + commandLine
                : CommandHandlers.Execute(commandLine);
        }
    }
}
