// Stand-in for the Unity engine: objects, GameObjects, components and the live objects of the
// scene, with only what the scripts in src/, the host in example/ and the tests use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<(float due, Object obj)> pending = new List<(float, Object)>();
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool dead => destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.dead;

        // A destroyed object, or a component of a destroyed GameObject, compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Clone() => (Object)MemberwiseClone();

        // Takes effect at once, or once t seconds of game time have passed.
        public static void Destroy(Object obj, float t = 0)
        {
            // Unity waits until after the current Update loop even for a zero delay. Here a
            // GameObject or component goes at once and compares equal to null straight away.
            if (t > 0)
                pending.Add((Time.time + t, obj));
            else if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                    Destroy(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                GameObject.all.Remove(g);
                g.destroyed = true;
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        internal static void DestroyDue()
        {
            foreach (var p in pending.Where(p => p.due <= Time.time).ToList())
            {
                pending.Remove(p);
                Destroy(p.obj);
            }
        }

        // A scene load: every object of the scene is gone.
        internal static void DestroyAll()
        {
            foreach (GameObject g in GameObject.all)
                g.destroyed = true;
            GameObject.all.Clear();
            pending.Clear();
        }

        /// <summary>
        /// Unity's Instantiate copies the whole hierarchy and points references within it at the
        /// copies. This one copies no children, and each component is a member-by-member copy whose
        /// fields still refer to the original's objects.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Skip(1))
            {
                var k = (Component)c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            return copy;
        }

        // The live GameObjects or components of type T, on active GameObjects unless includeInactive.
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            GameObject.all.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted, whereas Unity throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // Itself and its children, depth first, on active GameObjects only.
        public T[] GetComponentsInChildren<T>() =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        // To every MonoBehaviour on the object, as the engine sends OnMouseDown.
        public void SendMessage(string methodName, object value = null)
        {
            // A behaviour without the method is skipped silently; Unity's SendMessage, with its
            // default options, logs an error when no component has it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                b.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool dead => destroyed || gameObject.dead;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);

        // Calls the method of that name, private ones included, as the engine calls Start, Update
        // or OnMouseDown; a behaviour without one is left alone.
        public void Send(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        // A new parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Direct children by exact name only; Unity's Find also takes paths such as a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        // About the axis as the object itself is turned.
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }
}
