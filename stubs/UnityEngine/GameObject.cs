// Stand-in for Unity's GameObject, Component, Transform, Behaviour and MonoBehaviour: the scene's objects,
// their components and hierarchy, activation with its messages, Invoke by name and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool asset;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                var p = transform.parent;
                return activeSelfValue && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        internal bool InScene
        {
            get
            {
                var root = transform;
                while (root.parent != null) root = root.parent;
                return !destroyed && !root.gameObject.asset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Host.Activate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found, true);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool self)
        {
            if (!self && !go.activeSelf) return;
            foreach (var c in go.components)
                if (c is T t && !c.destroyed) found.Add(t);
            foreach (var child in go.transform.children)
                Collect(child.gameObject, found, false);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)AddComponentUnawoken(typeof(T));
            Host.Activate(this);
            return c;
        }

        internal Component AddComponentUnawoken(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Host.behaviours.Add(b);
            return c;
        }

        /// <summary>
        /// Only a whole name matches here; Unity's GameObject.Find also accepts a path with
        /// slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Host.objects)
                if (go.name == name && go.InScene && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var go in Host.objects)
                if (go.tag == tag && go.InScene && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    /// <summary>Position is world = parent's + local, as design.md says; scale and rotation are the object's own.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            if (parent != null) parent.children.Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// There is no enabled flag here, so this ignores it, unlike Unity's isActiveAndEnabled,
        /// which also needs the behaviour enabled.
        /// </summary>
        public bool isActiveAndEnabled { get { return !destroyed && gameObject.InScene && gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool atEndOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledNow, started;

        /// <summary>Enabled and in the active scene: it gets messages.</summary>
        internal bool Live { get { return enabledNow && isActiveAndEnabled; } }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Time.time + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.Step(c);
            return c;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class WaitForEndOfFrame { }
}
