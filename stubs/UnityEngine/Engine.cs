// Stand-in for the Unity engine's player loop, scene loading and runtime services: Engine, Time, Input, Gizmos, Debug, Application.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 1f / 30f;

        sealed class Invocation
        {
            public Action Action;
            public double At;
            public bool Realtime;
            public int Frame;
        }

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _pendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Object> _pendingDestroys = new List<Object>();
        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static string _pendingScene;

        public static string CurrentScene { get; private set; }

        public static IEnumerable<GameObject> LiveObjects
        {
            get { return _objects.ToArray(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            _pendingScene = name;
        }

        public static void Step()
        {
            Time.Advance();
            foreach (MonoBehaviour mb in _pendingStarts.ToArray())
            {
                _pendingStarts.Remove(mb);
                mb._startQueued = false;
                if (!mb._destroyed && !mb._started && mb.gameObject.activeInHierarchy)
                {
                    mb._started = true;
                    mb.Call("Start");
                }
            }
            foreach (GameObject go in _objects.ToArray())
            {
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb._started && !mb._destroyed && go.activeInHierarchy)
                    {
                        mb.Call("Update");
                    }
                }
            }
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (!c._done && (c.Owner._destroyed || !c.Owner.gameObject.activeInHierarchy))
                {
                    c._done = true;
                }
                if (!c._done && c.Ready)
                {
                    c.Advance();
                }
            }
            _coroutines.RemoveAll(c => c._done);
            foreach (Invocation inv in _invokes.ToArray())
            {
                if (Time.frameCount > inv.Frame && (inv.Realtime ? Time._unscaledTime : Time._time) >= inv.At - 1e-6)
                {
                    _invokes.Remove(inv);
                    Guard(delegate { inv.Action(); return null; });
                }
            }
            DG.Tweening.Tween.TickAll(Time.deltaTime);
            while (_pendingDestroys.Count > 0)
            {
                Object o = _pendingDestroys[0];
                _pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                foreach (GameObject go in _objects.ToArray())
                {
                    if (!go._destroyed && go.transform.parent == null && !go._kept)
                    {
                        DestroyNow(go);
                    }
                }
                CurrentScene = scene;
                Action build;
                if (_scenes.TryGetValue(scene, out build))
                {
                    build();
                }
                else
                {
                    Debug.Log("Scene '" + scene + "' has no builder: it is empty");
                }
            }
        }

        public static void Run(float seconds)
        {
            double end = Time._unscaledTime + seconds - 1e-6;
            while (Time._unscaledTime < end)
            {
                Step();
            }
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = Time._unscaledTime + maxSeconds - 1e-6;
            while (Time._unscaledTime < end)
            {
                Step();
                if (condition())
                {
                    return true;
                }
            }
            return condition();
        }

        public static void Invoke(Action action, float delay = 0f, bool realtime = false)
        {
            Invocation inv = new Invocation();
            inv.Action = action;
            inv.Realtime = realtime;
            inv.At = (realtime ? Time._unscaledTime : Time._time) + delay;
            inv.Frame = Time.frameCount;
            _invokes.Add(inv);
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
            }
            _objects.Clear();
            _pendingStarts.Clear();
            _coroutines.Clear();
            _pendingDestroys.Clear();
            _invokes.Clear();
            _pendingScene = null;
            CurrentScene = null;
            DG.Tweening.Tween.ClearAll();
            Time.ResetClock();
            Input.SetMouse(Vector3.zero, false);
            Debug.History.Clear();
            PlayerPrefs.Drop();
        }

        internal static void AddObject(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void AddCoroutine(Coroutine c)
        {
            _coroutines.Add(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (c.Owner == owner)
                {
                    c._done = true;
                }
            }
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (!mb._started && !mb._startQueued)
            {
                mb._startQueued = true;
                _pendingStarts.Add(mb);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!_pendingDestroys.Contains(obj))
            {
                _pendingDestroys.Add(obj);
            }
        }

        // As in the engine, an exception in a script message or callback is logged and the frame goes on.
        internal static object Guard(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return null;
        }

        static void DestroyNow(Object o)
        {
            if (o._destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            Component comp = o as Component;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    go.ActiveChanged(false);
                }
                Erase(go);
                go.transform.Detach();
            }
            else if (comp is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead");
            }
            else if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && comp.gameObject.activeInHierarchy)
                {
                    mb.Deactivate();
                }
                if (mb != null && mb._awoken)
                {
                    mb.Call("OnDestroy");
                }
                comp._destroyed = true;
                comp.gameObject.RemoveComponent(comp);
            }
            else
            {
                o._destroyed = true;
            }
        }

        static void Erase(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Erase(go.transform.GetChild(i).gameObject);
            }
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb._awoken && !mb._destroyed)
                {
                    mb.Call("OnDestroy");
                }
                c._destroyed = true;
            }
            go._destroyed = true;
            _objects.Remove(go);
        }
    }

    public static class Time
    {
        internal static double _time;
        internal static double _unscaledTime;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)_time; }
        }

        public static float unscaledTime
        {
            get { return (float)_unscaledTime; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameStep;
            // Each frame advances exactly FrameStep (1/30 s) of unscaled time, whatever the wall
            // clock does, unlike Unity, where deltaTime measures the real length of the last
            // frame. At timeScale 0.5, for example, deltaTime comes out as 1/60 and time gains
            // 1/60 per Step.
            deltaTime = Engine.FrameStep * timeScale;
            _time += deltaTime;
            _unscaledTime += unscaledDeltaTime;
        }

        internal static void ResetClock()
        {
            _time = 0;
            _unscaledTime = 0;
            frameCount = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        static Vector3 _mouse;
        static bool _down;

        public static Vector3 mousePosition
        {
            get { return _mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 (left) can read as held in this stub; buttons 1 and 2 always give
            // false, unlike Unity, which also reports the right and middle buttons.
            return button == 0 && _down;
        }

        public static void SetMouse(Vector3 screenPosition, bool buttonDown)
        {
            _mouse = screenPosition;
            _down = buttonDown;
        }
    }

    public static class Gizmos
    {
        // The renderer stand-in draws nothing.
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Debug
    {
        public static readonly List<string> History = new List<string>();

        public static void Log(object message)
        {
            Write(Text(message));
        }

        public static void LogError(object message)
        {
            Write("Error: " + Text(message));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Write(string line)
        {
            lock (History)
            {
                History.Add(line);
                Console.WriteLine(line);
            }
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        OSXPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // This stub always gives Android, unlike Unity, which reports the platform the player
            // is actually running on.
            get { return RuntimePlatform.Android; }
        }

        public static string persistentDataPath
        {
            get { return PlayerPrefs.Folder; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Nothing here is used; a type is needed for the namespace to exist outside this assembly.
    internal static class Placeholder
    {
    }
}
