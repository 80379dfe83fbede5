// Stand-in for the Unity engine's object model: Object, Component, Behaviour, GameObject, RequireComponent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// The rotation argument is dropped here, whereas Unity applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position);
        }

        // Every prefab is a Resources template, so a copy is made by its builder.
        static Object Instantiate(Object original, Vector3? position)
        {
            // Only a Resources template can be copied here: any other GameObject has no builder,
            // and a component fails the cast. Unity clones any Object, including its components
            // and children. The copy here is also built fresh by the builder rather than copied
            // from the template's current state.
            GameObject made = ((GameObject)original)._build();
            made.name = made.name + "(Clone)";
            if (position.HasValue)
            {
                made.transform.position = position.Value;
            }
            made.SetActive(true);
            return made;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go._kept = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components)
                {
                    if (c is T && !c._destroyed)
                    {
                        return (T)(Object)c;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        /// <summary>
        /// Only the getter is overridden, so setting a component's name here writes the base field,
        /// which this getter never reads; in Unity the setter renames the GameObject.
        /// </summary>
        public override string name
        {
            get { return _gameObject.name; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _kept;
        internal Func<GameObject> _build;
        Transform _transform;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.AddObject(this);
        }

        // A Resources template: not in the scene, never active; Instantiate builds from it.
        internal GameObject(string name, Func<GameObject> build)
        {
            this.name = name;
            _activeSelf = false;
            _build = build;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return _activeSelf && !_destroyed && _build == null
                    && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
            {
                ActiveChanged(!was);
            }
        }

        internal void ActiveChanged(bool nowActive)
        {
            foreach (Component c in _components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb._destroyed)
                {
                    continue;
                }
                if (nowActive)
                {
                    mb.Activate();
                }
                else
                {
                    mb.Deactivate();
                }
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                GameObject child = _transform.GetChild(i).gameObject;
                if (child._activeSelf)
                {
                    child.ActiveChanged(nowActive);
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                bool present = false;
                foreach (Component c in _components)
                {
                    present |= req._type.IsInstanceOfType(c);
                }
                if (!present)
                {
                    AddComponent(req._type);
                }
            }
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp._gameObject = this;
            RectTransform rect = comp as RectTransform;
            if (rect != null)
            {
                rect.TakeOver(_transform);
                _components[_components.IndexOf(_transform)] = rect;
                _transform = rect;
                return rect;
            }
            _components.Add(comp);
            MonoBehaviour mb = comp as MonoBehaviour;
            if (mb != null && activeInHierarchy)
            {
                mb.Activate();
            }
            return comp;
        }

        internal void RemoveComponent(Component c)
        {
            _components.Remove(c);
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb._destroyed && mb.Call(methodName))
                {
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type _type;

        public RequireComponent(Type requiredComponent)
        {
            _type = requiredComponent;
        }
    }
}
