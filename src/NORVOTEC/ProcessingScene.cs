/*
 * Finds scene objects by name with GameObject.Find and caches their Transforms, exposed through a
 * static Default instance. Get(WorldParenters) maps each parent kind to a fixed root object name.
 * Dispose empties the cache, so later lookups search the scene again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    public class ProcessingScene : IDisposable
    {
        public static ProcessingScene Default;

        protected readonly Dictionary<string, Transform> sceneObjs = new Dictionary<string, Transform>(); 
        
        
        public void Dispose()
        {
            sceneObjs.Clear();
        }

        public Transform Get(string id)
        {
            if (!sceneObjs.TryGetValue(id, out Transform obj))
            {
                var go = GameObject.Find(id);
                if (go)
                {
                    obj = go.transform;
                }
                
                // Only objects that were found get cached, so a missing name is searched again on
                // every call and returns null.
                if (obj)
                {
                    sceneObjs.Add(id, obj);
                }
            }

            return obj;
        }

        /// <summary>
        /// Any enum value without a case returns null.
        /// </summary>
        public Transform Get(WorldParenters parent)
        {
            switch (parent)
            {
                case WorldParenters.Level:  return Get("Dynamic");
                case WorldParenters.UI:     return Get("[UI]");
                case WorldParenters.None:   return Get("[SCENE]");
                default: return null;
            }
        }
    }
}
