// Stand-in for the Unity player loop: the scene, the messages sent to the scripts by reflection,
// prefab cloning, deferred Destroy, coroutines and level loading. It is the host-side entry that
// the example and the tests use to build scenes, run frames, click objects and hold keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const int FramesPerSecond = 50;

        public static Func<string, Object> PrefabLoader;
        public static Action<string> SceneBuilder;

        internal static string pendingLevel;
        internal static readonly HashSet<string> keys = new HashSet<string>();
        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Object> destroying = new List<Object>();
        private static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static bool building;

        private class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int wait;
        }

        public static string SceneName { get; private set; }

        public static IEnumerable<GameObject> Live()
        {
            return scene.Where(g => !g.destroyed).ToList();
        }

        public static GameObject Find(string prefix)
        {
            return Live().FirstOrDefault(g => g.name.StartsWith(prefix));
        }

        // シーンを作り直す: 全ての Awake の後に Start
        public static void LoadScene(string name)
        {
            Clear();
            SceneName = name;
            building = true;
            SceneBuilder(name);
            building = false;
            foreach (GameObject g in scene.ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    SendMessage(c, "Awake");
                }
            }
        }

        private static void Clear()
        {
            foreach (GameObject g in scene)
            {
                Kill(g);
            }
            scene.Clear();
            destroying.Clear();
            started.Clear();
            coroutines.Clear();
            keys.Clear();
            pendingLevel = null;
        }

        internal static void Created(GameObject g)
        {
            // Outside LoadScene's build step a new GameObject is not added here, so it gets no
            // messages unless Instantiate clones it; Unity adds every new GameObject to the active
            // scene.
            if (building) scene.Add(g);
        }

        internal static Object LoadPrefab(string path)
        {
            if (!prefabs.ContainsKey(path))
            {
                prefabs[path] = PrefabLoader(path);
            }
            return prefabs[path];
        }

        internal static GameObject Instantiate(GameObject source)
        {
            GameObject clone = Clone(source, null);
            clone.name = source.name + "(Clone)";
            List<GameObject> added = new List<GameObject>();
            Collect(clone.transform, added);
            scene.AddRange(added);
            foreach (GameObject g in added)
            {
                foreach (Component c in g.components.ToList())
                {
                    SendMessage(c, "Awake");
                }
            }
            return clone;
        }

        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag };
            g.components.Clear();
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component copy = (Component)c.Copy();
                copy.gameObject = g;
                g.components.Add(copy);
            }
            Transform t = g.transform;
            t.children = new List<Transform>();
            t._parent = null;
            t.parent = parent;
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, t);
            }
            return g;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                Collect(child, list);
            }
        }

        internal static void Destroy(Object o)
        {
            if (o != null) destroying.Add(o);
        }

        // 1フレーム: Start, FixedUpdate, Update, コルーチン, 最後に Destroy と LoadLevel
        public static void Step()
        {
            List<Component> pending;
            while ((pending = LiveComponents().Where(c => !started.Contains(c)).ToList()).Count > 0)
            {
                foreach (Component c in pending)
                {
                    started.Add(c);
                    SendMessage(c, "Start");
                }
            }
            List<Component> all = LiveComponents();
            // In this stub FixedUpdate runs exactly once per Step; Unity runs it zero or more
            // times per frame to keep a fixed timestep.
            foreach (Component c in all) if (!c.destroyed) SendMessage(c, "FixedUpdate");
            foreach (Component c in all) if (!c.destroyed) SendMessage(c, "Update");

            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner)
                {
                    coroutines.Remove(co);
                }
                else if (--co.wait <= 0)
                {
                    Resume(co);
                }
            }

            foreach (Object o in destroying.ToList())
            {
                if (o is GameObject g)
                {
                    List<GameObject> tree = new List<GameObject>();
                    Collect(g.transform, tree);
                    foreach (GameObject x in tree) Kill(x);
                    g.transform.parent = null;
                }
                else
                {
                    o.destroyed = true;
                }
            }
            destroying.Clear();
            scene.RemoveAll(g => g.destroyed);

            if (pendingLevel != null)
            {
                LoadScene(pendingLevel);
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void MouseDown(GameObject g)
        {
            // In this stub the message goes to any object; Unity sends OnMouseDown only to objects
            // with a collider under the pointer.
            SendMessage(g, "OnMouseDown");
        }

        public static void MouseUp(GameObject g)
        {
            SendMessage(g, "OnMouseUp");
        }

        public static void Click(GameObject g)
        {
            MouseDown(g);
            MouseUp(g);
        }

        public static void HoldKey(string key)
        {
            keys.Add(key);
            Step();
            keys.Remove(key);
        }

        private static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        private static List<Component> LiveComponents()
        {
            return Live().SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }

        internal static void SendMessage(GameObject g, string method)
        {
            foreach (Component c in g.components.ToList())
            {
                if (!c.destroyed && !g.destroyed) SendMessage(c, method);
            }
        }

        public static bool Receives(GameObject g, string method)
        {
            return g.components.Any(c => FindMethod(c.GetType(), method) != null);
        }

        private static void SendMessage(Component c, string method)
        {
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m == null) return;
            // The return value is dropped, so a Start or other message written as an IEnumerator
            // never runs its body; Unity runs such a Start as a coroutine.
            m.Invoke(c, null);
        }

        // 一番派生したクラスから基底クラスへ、private も含めて探す
        private static MethodInfo FindMethod(Type type, string method)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static void StartCoroutine(MonoBehaviour owner, string method)
        {
            StartCoroutine(owner, (IEnumerator)FindMethod(owner.GetType(), method).Invoke(owner, null));
        }

        private static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Resume(co);
        }

        private static void Resume(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            WaitForSeconds w = co.routine.Current as WaitForSeconds;
            // In this stub waits are whole frames: 0.5 s is 25 frames, and any other yield value
            // waits one frame; Unity measures WaitForSeconds in scaled time.
            co.wait = w == null ? 1 : (int)Math.Round(w.seconds * FramesPerSecond);
        }
    }
}
