// Stand-in for the Unity engine: the frame loop, messages, copies, 2D contacts and scene loading that
// the host drives. Not the engine's code; written from how the scripts in src/ use it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        // In creation order, which is the scripts' execution order.
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;
        static bool building;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // One frame: Start where due, FixedUpdate and contacts while time runs, Update, then the
        // destroys and a pending scene load.
        public static void Frame()
        {
            Time.unscaledTime += 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Call(null);
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Contacts();
            }
            Call("Update");
            Input.down.Clear();
            foreach (Object obj in destroyQueue)
            {
                Kill(obj);
            }
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
            Sweep();
        }

        // Destroys every object, the kept ones too, and sets time and input back.
        public static void Reset()
        {
            objects.ForEach(Kill);
            Sweep();
            destroyQueue.Clear();
            touching.Clear();
            pendingScene = null;
            Time.timeScale = 1;
            Input.Hold();
            Input.mousePosition = new Vector3();
            AudioSource.heard.Clear();
            Application.quitRequested = false;
        }

        static void Load(string sceneName)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep)
                {
                    Kill(go);
                }
            }
            Sweep();
            building = true;
            SceneManager.builders[sceneName]();
            building = false;
            AwakeActive();
        }

        static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                go.transform.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                go.components.ForEach(c => c.destroyed = true);
                foreach (Transform child in go.transform)
                {
                    Kill(child.gameObject);
                }
            }
        }

        // Awake on every component whose object is active and has not woken yet; during a scene
        // build this waits until the builder returns.
        internal static void AwakeActive()
        {
            for (int i = 0; !building && i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            }
        }

        // Components created during this pass wait for the next one.
        static void Call(string message)
        {
            int count = components.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = components[i];
                if (c.destroyed || !c.awoken || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
                if (message != null)
                {
                    Send(c, message);
                }
            }
        }

        // Finds the message by name, private ones included, as the engine does.
        static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo method))
            {
                method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(c.GetType(), message)] = method;
            }
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Every collider is a circle; a pair that starts to overlap gets one enter message on each side.
        static void Contacts()
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Vector2 d = a.transform.position - b.transform.position;
                    if (d.x * d.x + d.y * d.y >= (a.radius + b.radius) * (a.radius + b.radius))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
            touching = now;
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                Send(c, message, arg);
            }
        }

        internal static GameObject Owner(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        // Copies the original's whole object tree, unawakened, and returns the copy of the original.
        internal static T Copy<T>(T original, Transform parent) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(Owner(original), map);
            root.name += "(Clone)";
            root.transform.parent = parent;
            parent?.children.Add(root.transform);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform)
            {
                Transform made = CopyTree(child.gameObject, map).transform;
                made.parent = copy.transform;
                copy.transform.children.Add(made);
            }
            return copy;
        }

        // Value, string and Object fields are copied, Objects inside the tree pointing at their
        // copies; other references stay as the new instance made them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    if (value is Object obj)
                    {
                        field.SetValue(to, map.TryGetValue(obj, out Object copy) ? copy : obj);
                    }
                    else if (field.FieldType.IsValueType || field.FieldType == typeof(string))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers one builder a scene name.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
