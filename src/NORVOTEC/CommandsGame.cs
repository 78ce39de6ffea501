/*
 * Console command asset exposing a bound Spawn(int id) command whose body is empty.
 */
using UnityEngine;

namespace NORVOTEC
{
    [CreateAssetMenu(fileName = "CommandsGame", menuName = "Commands/CommandsGame")]
    public class CommandsGame : CommandsConsole
    {
        [Bind]
        public void Spawn(int id)
        {
        }
    }
}
