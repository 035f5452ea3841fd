// Stand-in for Unity: game objects, their components and transforms, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>A copy of the object's name, place and layer; its components are not copied.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            FillArrays(c);
            if (c is MonoBehaviour b && activeInHierarchy)
                b.Wake();
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>Leaves each serialized array nobody filled empty rather than null, as Unity's loader does.</summary>
        static void FillArrays(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsArray && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))))
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        }

        /// <summary>Calls the method of that name, public or private, on each MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    MonoBehaviour.Call(c, methodName, value);
        }

        /// <summary>The first object of that name, inactive ones too.</summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    /// <summary>Positions follow the parent by translation only; rotation stays the object's own.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        float angle;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, ((angle % 360) + 360) % 360);
            set => angle = value.z;
        }

        public void Rotate(Vector3 eulers) => angle += eulers.z;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken, started;
        readonly List<(IEnumerator routine, float due)> coroutines = new List<(IEnumerator, float)>();

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Step(routine);

        void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + Time.deltaTime));
        }

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Call(this, "Awake");
        }

        /// <summary>Awake, if the object was inactive when this was added, then Start, once each.</summary>
        internal void Begin()
        {
            Wake();
            if (started) return;
            started = true;
            Call(this, "Start");
        }

        internal void ResumeDue()
        {
            foreach (var c in coroutines.ToArray())
                if (c.due <= Time.time + 1E-04f)
                {
                    coroutines.Remove(c);
                    Step(c.routine);
                }
        }

        internal static void Call(Component target, string methodName, object value = null)
        {
            for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length <= 1)
                    {
                        Type p = m.GetParameters().Length == 0 ? null : m.GetParameters()[0].ParameterType;
                        m.Invoke(target, p == null ? null
                            : new[] { value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p) });
                        return;
                    }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeFieldAttribute : Attribute { }
}
