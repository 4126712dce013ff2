// Stand-in for the Unity engine: objects, components and transforms. Not the engine's code; written
// from how the scripts in src/ use it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Copy(original, null);
            Transform root = Engine.Owner(copy).transform;
            root.position = position;
            root.rotation = rotation;
            Engine.AwakeActive();
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = Engine.Copy(original, parent);
            Engine.AwakeActive();
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target) { Engine.Owner(target).keep = true; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when it is
        /// given a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal bool keep;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// This stub only wakes components here; Unity also sends OnEnable and OnDisable when the
        /// active state changes.
        /// </summary>
        public void SetActive(bool value)
        {
            bool woke = value && !activeSelf;
            activeSelf = value;
            if (woke)
            {
                Engine.AwakeActive();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.AwakeActive();
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// This stub also searches inactive children, unlike Unity, where this overload skips
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        internal bool awoken, started;

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPosition;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation;
        public Transform parent { get; internal set; }

        // A child follows its parent's position by translation only.
        public Vector3 position
        {
            // Unity also applies the parent's rotation and scale to a child's position; this stub
            // adds only the parent's position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.euler; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        // (1, 0, 0) turned about Z, then X, then Y, as Quaternion.Euler does.
        public Vector3 right
        {
            get
            {
                Vector3 e = rotation.euler * (System.MathF.PI / 180f);
                float x = System.MathF.Cos(e.z), y = System.MathF.Sin(e.z) * System.MathF.Cos(e.x), z = System.MathF.Sin(e.z) * System.MathF.Sin(e.x);
                return new Vector3(x * System.MathF.Cos(e.y) + z * System.MathF.Sin(e.y), y, z * System.MathF.Cos(e.y) - x * System.MathF.Sin(e.y));
            }
        }

        // Keeps the world position.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
