using System;
using UnityEngine;

namespace NORVOTEC
{
    /// <summary>
    /// A data component of an actor. Setup and Dispose do nothing unless the data has its own.
    /// </summary>
    public interface IData
    {
        void Setup(Actor actor)
        {
        }

        void Dispose()
        {
        }
    }

    public interface IComponent
    {
    }

    public class DataGame : ScriptableObject, IDisposable
    {
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// An asset of console commands; its methods marked [Bind] are the commands.
    /// </summary>
    public class CommandsConsole : ScriptableObject
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class BindAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TagFieldAttribute : Attribute
    {
        public string categoryName;
    }
}
