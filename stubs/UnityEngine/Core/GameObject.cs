// Stand-in for the Unity engine: GameObject, the holder of components, with its active state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the Transform as the first component and works out active state, asset status and
    /// scene through the parent chain. PrimitiveType defines only Plane, which Unity also numbers
    /// 4.
    /// </summary>
    public enum PrimitiveType
    {
        Plane = 4
    }

    public sealed partial class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _isAsset;
        [NonSerialized] internal Scene _scene;
        [NonSerialized] private bool _activeSelf = true;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _isAsset = asset;
            Transform t = new Transform();
            t._gameObject = this;
            _components.Add(t);
            Engine.Register(this);
        }

        public Transform transform => (Transform)_components[0];

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => !_destroyed && ActiveChain && !IsAsset;

        internal bool ActiveChain => _activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveChain);

        internal bool IsAsset => transform.root.gameObject._isAsset;

        public bool isStatic { get; set; }

        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Scene scene => transform.root.gameObject._scene;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActivationChanged(this, was);
        }

        internal void SetActiveQuietly(bool value)
        {
            _activeSelf = value;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // The plane gets only a BoxCollider of size 10 by 0 by 10, where Unity gives a plane
            // primitive a mesh filter, a mesh renderer and a mesh collider.
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<BoxCollider>().size = new Vector3(10, 0, 10);
            return go;
        }

        public Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            return _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return _components.Where(c => !c._destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform._children.ToArray())
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        }

        private T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.ActiveChain)
                {
                    list.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour mb && !c._destroyed)
                {
                    received |= Engine.Send(mb, methodName, value, true);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    if (go.name == name)
                    {
                        return go;
                    }
                    Transform found = name.Contains("/") ? go.transform.Find(name.Substring(name.IndexOf('/') + 1)) : null;
                    if (found != null && name.StartsWith(go.name + "/") && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            return Engine.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }
    }
}
