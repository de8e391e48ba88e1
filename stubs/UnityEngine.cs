// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform, renderers, Animator): only the members the game's scripts use.
// Nothing is drawn; renderers, colours and sprites only hold their values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        internal Object Copy()
        {
            return (Object)this.MemberwiseClone();
        }

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static void Destroy(Object o)
        {
            Host.Destroy(o);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject original is handled here, so asking for a copy of a component
            // fails in the cast, unlike Unity, which clones the component's GameObject and returns
            // the matching component.
            return (T)(Object)Host.Instantiate(original as GameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault(c => !c.destroyed);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get { return (Transform)this.components[0]; } }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            this.AddComponent<Transform>();
            Host.Created(this);
        }

        public T GetComponent<T>() where T : class
        {
            return this.components.OfType<T>().FirstOrDefault(c => (c as Object));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            this.components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined just matches nothing and gives an empty array in this
            // stub, unlike Unity, which throws.
            return Host.Live().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return this.gameObject.transform; } }

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName)
        {
            Host.StartCoroutine(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is a plain field, so moving a parent leaves its children where they are, unlike
        /// Unity, where children follow their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        internal List<Transform> children = new List<Transform>();
        internal Transform _parent;

        public Transform parent
        {
            get { return this._parent; }
            set
            {
                if (this._parent != null) this._parent.children.Remove(this);
                this._parent = value;
                if (value != null) value.children.Add(this);
            }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
        public bool flipX;
        public bool flipY;
    }

    // アニメーションの代わり: clipFrames フレームごとに clipEvent を送る
    public class Animator : Behaviour
    {
        public int clipFrames;
        public string clipEvent;
        private int frame;

        void Update()
        {
            if (this.enabled && this.clipFrames > 0 && ++this.frame >= this.clipFrames)
            {
                this.frame = 0;
                if (this.clipEvent != null) Host.SendMessage(this.gameObject, this.clipEvent);
            }
        }
    }
}
