// Stand-in for UnityEngine.GameObject: name, tag, active state, components; activation runs Awake once (when the
// object is first active in the scene) and OnEnable/OnDisable, like Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool inScene;
        [NonSerialized] internal bool keptOnLoad;
        Transform _transform;

        /// <summary>
        /// Any string can be stored here, while Unity throws a UnityException when the tag being
        /// set is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type type in components)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            _transform.owner = this;
            _transform.awoken = true;
            this.components.Add(_transform);
            this.inScene = inScene;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get { return _transform; } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform.parent;
                return activeFlag && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Active in the hierarchy of the running scene (templates loaded from Resources never are).</summary>
        internal bool isLive { get { return inScene && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool before = isLive;
            activeFlag = value;
            bool after = isLive;
            if (!before && after)
            {
                Engine.Activate(this);
            }
            else if (before && !after)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            Serialization.FillDefaults(component);
            components.Add(component);
            if (component is MonoBehaviour mb && inScene)
            {
                Engine.behaviours.Add(mb);
            }
            if (isLive && Engine.suspended == 0)
            {
                Engine.Awaken(component);
            }
            else if (!(component is MonoBehaviour))
            {
                component.awoken = true;
            }
            return component;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// Calls the named method (private too) on every script of this object, with the argument when it takes one;
        /// an inactive object gets no message, like Unity.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // When no script defines the method, nothing happens here, while Unity's SendMessage
            // with this signature requires a receiver and logs an error when none is found.
            if (!isLive)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.Send(mb, methodName, value);
                }
            }
        }
    }
}
