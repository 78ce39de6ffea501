/*
 * Caches assets loaded from Unity Resources, keyed by id, behind a static Default instance. Each
 * getter loads on the first request and reuses the cached entry after that, even when the cached
 * entry is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    public class ProcessingResources
    {
        /// <summary>
        /// Must be assigned before Get or GetPrefab runs, because both dereference it directly.
        /// </summary>
        public static ProcessingResources Default;

        private Dictionary<string, Object> items = new Dictionary<string, Object>();

        public static T Get<T>(string id) where T : Object
        {
            if (!Default.items.TryGetValue(id, out Object value))
            {
                value = Resources.Load<T>(id);
                Default.items.Add(id, value);
            }

            return value as T;
        }

        public static T GetPrefab<T>(string id) where T : Object
        {
            if (!Default.items.TryGetValue(id, out Object value))
            {
                // Loads from the Prefabs/ folder but caches under the bare id, so
                // GetPrefab("Card") stores Prefabs/Card under "Card" and a later Get("Card")
                // returns that prefab.
                value = Resources.Load("Prefabs/" + id) as GameObject;
                Default.items.Add(id, value);
            }

            return value as T;
        }
    }
}
