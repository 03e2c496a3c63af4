// Plain stand-in for UnityEngine (the Unity engine): a GameObject with its components, its
// activation (which wakes its scripts the first time) and its search calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        Transform mTransform;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        internal GameObject(string name, Transform like)
        {
            this.name = name;
            mTransform = (Transform)AddComponentUnawake(typeof(Transform));
            if (like != null) mTransform.CopyLocal(like);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            activeSelfValue = value;
            // Deactivating sends no OnDisable, unlike Unity, which sends it to each enabled script
            // that goes inactive.
            if (value) Wake(true);
            else Engine.StopCoroutinesOfInactive();
        }

        // Awake then OnEnable for every script in this object and its children that is now active
        // and has not woken yet, parents first; OnEnable for the others too when they are shown.
        internal void Wake(bool shown = false)
        {
            if (!activeInHierarchy || Engine.building > 0) return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && (shown || !b.awoken) && !c.destroyed)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        b.awakeFrame = Time.frameCount;
                        Engine.Send(b, "Awake");
                    }
                    // OnEnable also goes to scripts whose enabled is false, while Unity sends it
                    // only to enabled ones.
                    Engine.Send(b, "OnEnable");
                }
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake(shown);
        }

        internal Component AddComponentUnawake(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentUnawake(componentType);
            Wake();
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        // The object itself and its active children.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : Component
        {
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed) found.Add(t);
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelfValue) Collect(child.gameObject, found);
            }
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Calls the method of that name on every script of this object.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                // A script without the method is skipped silently, unlike Unity's default, which
                // logs an error when no script receives the message.
                if (c is MonoBehaviour b) Engine.Send(b, methodName, value);
            }
        }

        // Active objects only.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                // A name with slashes is compared as a whole and not followed as a path, as Unity
                // does.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
