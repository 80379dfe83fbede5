// Stand-in for the Unity engine's Resources folder: prefab builders registered under a path; blank placeholders otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> _builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static void Register(string path, Func<GameObject> build)
        {
            _builders[path] = build;
            _loaded.Remove(path);
        }

        public static Object Load(string path)
        {
            Object found;
            if (!_loaded.TryGetValue(path, out found))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                Func<GameObject> build;
                if (!_builders.TryGetValue(path, out build))
                {
                    // A path with no registered builder still gives a template here, one that
                    // builds a blank inactive object, whereas Unity's Resources.Load returns null
                    // for a missing path.
                    build = delegate { return Blank(name); };
                }
                found = new GameObject(name, build);
                _loaded[path] = found;
            }
            return found;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite))
            {
                return Load(path) as T;
            }
            Object sprite;
            if (!_loaded.TryGetValue("<sprite>" + path, out sprite))
            {
                sprite = new Sprite();
                sprite.name = path;
                _loaded["<sprite>" + path] = sprite;
            }
            return (T)sprite;
        }

        static GameObject Blank(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }
    }
}
