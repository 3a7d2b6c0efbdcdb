// Stand-in for the Unity engine's objects (not the engine): game objects, components, transforms, scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        public static void Destroy(Object obj) => Player.Destroy(obj);
        /// <summary>
        /// Only a GameObject can be cloned in this stub, since the cast throws for anything else;
        /// Unity's Instantiate also clones components and other objects.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Player.Instantiate((GameObject)original, position, rotation);
        /// <summary>
        /// A component passed here throws an invalid cast in this stub, while Unity keeps that
        /// component's game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, destroyed, kept;

        // A new object joins the level that is loaded or being built; Player.Prefab takes it out.
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.roots.Add(this);
        }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            AddComponent<Transform>();
            if (parent != null) transform.Attach(parent);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { owner = this };
            components.Add(c);
            return c;
        }

        // An active object of the loaded level, by name.
        public static GameObject Find(string name)
        {
            foreach (var go in Player.ActiveObjects())
                if (go.name == name) return go;
            return null;
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool active { get => activeSelf; set => Player.SetActive(this, value, false); }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActiveRecursively(bool state) => Player.SetActive(this, state, true);

        public T GetComponent<T>() where T : Component
        {
            foreach (var c in components)
                if (c is T t) return t;
            return null;
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public GUIText guiText => GetComponent<GUIText>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public AudioSource audio => GetComponent<AudioSource>();

        // Calls the method of that name on each script of this object, as the engine's messages do.
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b) Player.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public Renderer renderer => owner.renderer;
        public Rigidbody rigidbody => owner.rigidbody;
        public Collider collider => owner.collider;
        public GUIText guiText => owner.guiText;
        public GUITexture guiTexture => owner.guiTexture;
        public AudioSource audio => owner.audio;

        internal virtual Component CopyTo(GameObject target)
        {
            var c = (Component)MemberwiseClone();
            c.owner = target;
            return c;
        }
    }

    public sealed class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal float localAngle;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        float worldAngle => (parentTransform == null ? 0 : parentTransform.worldAngle) + localAngle;
        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Quaternion localRotation
        {
            get => Quaternion.Euler(new Vector3(0, 0, localAngle));
            set => localAngle = value.zAngle;
        }
        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, Wrap(worldAngle));
            set => localAngle = value.z - (parentTransform == null ? 0 : parentTransform.worldAngle);
        }
        public Vector3 localEulerAngles => new Vector3(0, 0, Wrap(localAngle));
        public Vector3 up => Turn(worldAngle, new Vector3(0, 1, 0));

        public Vector3 position
        {
            get => parentTransform == null ? localPosition
                : parentTransform.position + Turn(parentTransform.worldAngle, Vector3.Scale(parentTransform.lossyScale, localPosition));
            set => localPosition = parentTransform == null ? value
                : Unscale(Turn(-parentTransform.worldAngle, value - parentTransform.position), parentTransform.lossyScale);
        }

        // Setting the parent keeps the world position, rotation and scale, as in the engine.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                float a = worldAngle;
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Player.roots.Remove(owner);
                if (value != null) Attach(value);
                else Player.roots.Add(owner);
                position = p;
                localAngle = a - (value == null ? 0 : value.worldAngle);
                localScale = value == null ? s : Unscale(s, value.lossyScale);
            }
        }

        internal void Attach(Transform p)
        {
            parentTransform = p;
            p.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public int GetChildCount() => children.Count;
        public int childCount => children.Count;

        internal static float Wrap(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        static Vector3 Turn(float degrees, Vector3 v)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        static Vector3 Unscale(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing in this stub, while Unity's StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);

        internal override Component CopyTo(GameObject target)
        {
            var c = (MonoBehaviour)base.CopyTo(target);
            c.awoken = c.started = false;
            return c;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
