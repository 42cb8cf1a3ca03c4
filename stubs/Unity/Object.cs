// Stand-in for Unity's engine (UnityEngine): the object model, only what the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        /// <summary>A component's name is its GameObject's.</summary>
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { if ((object)o != null) Host.destroyQueue.Add(o); }
        public static Object Instantiate(Object original) { return Host.Instantiate(original); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, isAsset, awake;
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Every GameObject gets a RectTransform in this stub, unlike Unity, where plain objects
        /// get a Transform.
        /// </summary>
        public readonly RectTransform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            Host.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.AwakeTree(this);
            else Host.StopInactiveCoroutines();
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (!Host.building && !isAsset && activeInHierarchy && awake) Host.AwakeComponent(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }
        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !active) return;
            foreach (Component c in components) if (!c.destroyed && c is T t) found.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Host.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        /// <summary>
        /// Only the getter is overridden here, so setting a component's name stores it apart from
        /// the GameObject; in Unity it renames the GameObject.
        /// </summary>
        public override string name { get { return gameObject == null ? null : gameObject.name; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitFor;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutine(routine); }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (parentT != null) parentT.children.Remove(this);
                else Host.roots.Remove(gameObject);
                // Local values stay as they were set, so the object's world position moves when it
                // is reparented; Unity's parent setter keeps the world position.
                parentT = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.isAsset) Host.roots.Add(gameObject);
                if (gameObject.activeInHierarchy) Host.AwakeTree(gameObject);
            }
        }

        /// <summary>
        /// Ignores the parent's rotation and scale, unlike Unity.
        /// </summary>
        public Vector3 position { get { return parentT == null ? localPosition : parentT.position + localPosition; } }

        // Plain angles: a child's eulerAngles are its own, as the scripts read back what they set.
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

        public Transform FindChild(string name)
        {
            // Matches direct children by exact name only; Unity's Find also accepts paths such as
            // "a/b".
            foreach (Transform child in children) if (child.gameObject.name == name && !child.destroyed) return child;
            return null;
        }

        /// <summary>
        /// Adds the angles to the current Euler angles; Unity instead rotates in local space.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            Vector3 e = localRotation.eulerAngles;
            localRotation = Quaternion.Euler(e.x + x, e.y + y, e.z + z);
        }

        /// <summary>
        /// Sets the local rotation from the world direction; Unity sets the world rotation, which
        /// differs under a rotated parent.
        /// </summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            localRotation = Quaternion.Euler(pitch, yaw, 0);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
