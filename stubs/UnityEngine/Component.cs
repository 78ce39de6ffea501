// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine (Unity engine).
// The host (Host.RunFrame) sends the messages: Awake when the object is first active, Start
// before the first Update, Update each frame; they are found by name and may be private.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject.transform;

        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        /// <summary>A disabled behaviour gets no Start or Update.</summary>
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started;

        internal void DoAwake()
        {
            _awoken = true;
            Host.Call(this, "Awake");
        }

        /// <summary>Calls the method of that name after the delay, in seconds of Time.time.</summary>
        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);

        /// <summary>
        /// Runs the routine to its first yield now, then a step each frame after Update. A null
        /// (or anything else) waits a frame, a WWW until it is done, a Coroutine until it ends; a
        /// yielded IEnumerator runs nested to its end first. It stops when the object is
        /// destroyed or inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Host.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal int _frame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal bool Waiting => _wait is WWW www && !www.isDone || _wait is Coroutine co && !co._done;
    }
}
