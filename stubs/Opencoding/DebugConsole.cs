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
        /// command handlers, writes the output to standard output and returns it. Refused, doing
        /// nothing, while there is no console or it is disabled.
        /// </summary>
        public static string Run(string commandLine)
        {
            string output = Instance == null || !Instance.enabled
                ? "Console disabled, command refused: " + commandLine
                : CommandHandlers.Execute(commandLine);
            System.Console.WriteLine(output);
            return output;
        }
    }
}
