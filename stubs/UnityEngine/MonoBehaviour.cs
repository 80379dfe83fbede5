// Stand-in for the Unity engine's scripts and coroutines: MonoBehaviour, Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        internal bool _awoken;
        internal bool _started;
        internal bool _startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.AddCoroutine(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine._done = true;
            }
        }

        internal void Activate()
        {
            if (!_awoken)
            {
                _awoken = true;
                Call("Awake");
            }
            if (!_destroyed && gameObject.activeInHierarchy)
            {
                Call("OnEnable");
                Engine.QueueStart(this);
            }
        }

        internal void Deactivate()
        {
            if (_awoken)
            {
                Call("OnDisable");
            }
            Engine.StopCoroutines(this);
        }

        // Calls a parameterless method of that name (any visibility, declared here or in a base script); false when none.
        internal bool Call(string methodName)
        {
            MethodInfo m = Find(GetType(), methodName);
            if (m == null)
            {
                return false;
            }
            object result = Engine.Guard(delegate { return m.Invoke(this, null); });
            // Any message that returns an IEnumerator, Awake and Update included, is started as a
            // coroutine here. Unity does this for Start, but Awake and Update cannot act as
            // coroutines there.
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(routine);
            }
            return true;
        }

        static MethodInfo Find(Type type, string methodName)
        {
            string key = type.FullName + ":" + methodName;
            MethodInfo m;
            if (_methods.TryGetValue(key, out m))
            {
                return m;
            }
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            }
            _methods[key] = m;
            return m;
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _wait;
        int _waitFrame;
        double _resumeAt;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal MonoBehaviour Owner
        {
            get { return _owner; }
        }

        internal bool Ready
        {
            get
            {
                if (Time.frameCount <= _waitFrame)
                {
                    return false;
                }
                if (_wait is WaitForSeconds)
                {
                    return Time._time >= _resumeAt - 1e-6;
                }
                if (_wait is WaitForSecondsRealtime)
                {
                    return Time._unscaledTime >= _resumeAt - 1e-6;
                }
                if (_wait is AsyncOperation)
                {
                    return ((AsyncOperation)_wait).isDone;
                }
                if (_wait is Coroutine)
                {
                    return ((Coroutine)_wait)._done;
                }
                return true;
            }
        }

        // Runs the routine up to its next yield (nested IEnumerators run in place) and records what it waits for.
        internal void Advance()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool moved = false;
                Exception failure = null;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                if (failure != null)
                {
                    Debug.LogError(failure);
                    _done = true;
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    _done = _stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    _stack.Push((IEnumerator)current);
                    continue;
                }
                _wait = current;
                _waitFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    _resumeAt = Time._time + ((WaitForSeconds)current)._seconds;
                }
                else if (current is WaitForSecondsRealtime)
                {
                    _resumeAt = Time._unscaledTime + ((WaitForSecondsRealtime)current)._seconds;
                }
                return;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float _seconds;

        public WaitForSecondsRealtime(float time)
        {
            _seconds = time;
        }
    }

    public class AsyncOperation
    {
        internal bool _isDone;

        public bool isDone
        {
            get { return _isDone; }
        }
    }
}
