// Stand-in for the Unity engine's scene components: Transform, RectTransform, CanvasGroup, Camera, Screen, Sprite.
using System.Collections.Generic;

namespace UnityEngine
{
    // Positions only: rotation and parent scale are not modelled (world position = parent position + local position).
    public class Transform : Component
    {
        readonly List<Transform> _children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (was != gameObject.activeInHierarchy)
            {
                gameObject.ActiveChanged(!was);
            }
        }

        internal void Detach()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent = null;
            }
        }

        // Used when a RectTransform replaces this transform on its object.
        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localScale = old.localScale;
            _parent = old._parent;
            if (_parent != null)
            {
                _parent._children[_parent._children.IndexOf(old)] = this;
            }
            foreach (Transform child in old._children)
            {
                child._parent = this;
                _children.Add(child);
            }
            old._destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        // The anchored position is kept as the local x/y (anchors are not modelled).
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        // Orthographic: the screen's height spans twice orthographicSize world units, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                cam.y + (position.y - Screen.height / 2f) * unitsPerPixel, cam.z + position.z);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720 here, whereas Unity reports the actual screen or window size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public class Sprite : Object
    {
    }
}
