// Stand-in for Unity's API: GameObject and Component.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal readonly bool m_IsTemplate;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform)) { }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            m_IsTemplate = Engine.s_BuildingTemplate;
            m_Transform = (Transform)AddComponentInternal(transformType, false);
            if (!m_IsTemplate) Engine.s_Objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here; Unity accepts only a layer in the range 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public static GameObject Find(string name)
        {
            return Engine.s_Objects.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in m_Components)
                if (c is T t && (bool)c) return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return m_Components.Where(c => c).OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return AddComponentInternal(componentType, true); }

        internal Component AddComponentInternal(Type type, bool activate)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!m_Components.Any(c => req.m_Type.IsInstanceOfType(c)))
                    AddComponentInternal(req.m_Type, activate);
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            if (component is Transform t && m_Transform != null)
            {
                // A RectTransform takes the place of the plain Transform.
                t.CopyFrom(m_Transform);
                m_Components[m_Components.IndexOf(m_Transform)] = t;
                m_Transform.m_Destroyed = true;
                m_Transform = t;
                return t;
            }
            m_Components.Add(component);
            if (component is MonoBehaviour mb && !m_IsTemplate) Engine.Register(mb, activate && activeInHierarchy);
            return component;
        }

        // Calls the named message on every script of this object (physics and input callbacks).
        internal void SendToScripts(string message, object arg)
        {
            if (m_IsTemplate || !activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && mb) Engine.Send(mb, message, arg);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return m_GameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : class
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.m_Children) Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && !gameObject.m_IsTemplate && mb.m_Awoken)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }

        /// <summary>
        /// Internal here, so game code can't read it, while Unity's Behaviour.isActiveAndEnabled is
        /// public.
        /// </summary>
        internal bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
