using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    /// <summary>
    /// Holds one instance per type: the processings and the data assets of the running game. A new
    /// toolbox starts a fresh world, with fresh defaults of the framework's processings.
    /// </summary>
    public class Toolbox : Singleton<Toolbox>
    {
        private readonly Dictionary<Type, object> items = new Dictionary<Type, object>();

        private void Awake()
        {
            ProcessingSignals.Default = new ProcessingSignals();
            ProcessingUpdate.Default = new ProcessingUpdate();
            ProcessingTimer.Default = new ProcessingTimer();
            ProcessingScene.Default = new ProcessingScene();
            ProcessingResources.Default = new ProcessingResources();
            ProcessingLocalization.Default = new ProcessingLocalization();
        }

        private void Update()
        {
            ProcessingUpdate.Default.Tick();
            ProcessingTimer.Default.Tick(Time.deltaTime);
        }

        /// <summary>
        /// Returns the instance already held for T (or for type, when given), else creates and holds
        /// one.
        /// </summary>
        public static T Add<T>(Type type = null) where T : new()
        {
            var items = Instance.items;
            type = type ?? typeof(T);
            if (items.TryGetValue(type, out object value)) return (T) value;

            T item = new T();
            items[type] = item;
            return item;
        }

        /// <summary>
        /// Holds a data asset under its own type.
        /// </summary>
        public static void Add(object obj)
        {
            Instance.items[obj.GetType()] = obj;
        }

        public static T Get<T>() where T : class
        {
            Instance.items.TryGetValue(typeof(T), out object value);
            return value as T;
        }

        public static bool Contains<T>()
        {
            return Instance.items.ContainsKey(typeof(T));
        }

        public static void QuitApplication()
        {
            Application.Quit();
        }
    }
}
