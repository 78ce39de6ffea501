using UnityEngine;

namespace NORVOTEC
{
    /// <summary>
    /// A MonoBehaviour made on first use of Instance and kept across scenes. A destroyed instance
    /// compares equal to null, so the next use makes a new one.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (!_instance)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }

                return _instance;
            }
        }
    }
}
