// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data asset, not in the scene.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>A new instance; its Awake and OnEnable, if any, are called.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Host.Call(so, "Awake");
            Host.Call(so, "OnEnable");
            return so;
        }
    }
}
