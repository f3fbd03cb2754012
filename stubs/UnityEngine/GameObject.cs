// Stand-in for the engine's GameObject: a named, tagged object in the scene holding a Transform and
// components, active or not.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Activate();
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike Unity, which by default skips components on inactive children, this stub also
        /// searches inactive children.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        /// <summary>
        /// Turning an object on sends Awake (the first time) and OnEnable to everything that
        /// becomes active with it.
        /// </summary>
        public void SetActive(bool value)
        {
            // Deactivating sends nothing here; Unity sends OnDisable to behaviours that go
            // inactive.
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy) Activate();
        }

        internal void Activate()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Activate();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate();
        }

        /// <summary>
        /// Calls the named method, public or private, on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A method that no behaviour has is skipped silently here; by default, Unity logs an
            // error for a message with no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(behaviour, new[] { value });
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            foreach (var component in components) component.destroyed = true;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            transform.parent?.children.Remove(transform);
            scene.Remove(this);
        }
    }
}
