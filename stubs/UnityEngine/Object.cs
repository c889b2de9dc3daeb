// Stand-in for the Unity engine: objects, components and the scene's hierarchy, written from the
// scripts' calls. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>Copies the whole hierarchy into the scene, at the root; the copy's name ends in "(Clone)".</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var clone = Copy(original, null);
            clone.name += "(Clone)";
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            var from = original.transform;
            var to = copy.transform;
            to.parentTransform = parent;
            parent?.children.Add(to);
            (to.localPosition, to.localEuler, to.localScale) = (from.localPosition, from.localEuler, from.localScale);
            foreach (var component in original.components.Skip(1))
            {
                var type = component.GetType();
                var made = copy.Add((Component)Activator.CreateInstance(type));
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(made, field.GetValue(component));
                if (made is Behaviour behaviour) behaviour.enabled = ((Behaviour)component).enabled;
            }

            foreach (Transform child in from) Copy(child.gameObject, to);
            return copy;
        }

        /// <summary>Removes the object and its children from the scene.</summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent?.children.Remove(obj.transform);
            foreach (var t in obj.transform.GetComponentsInChildren<Transform>(true))
            {
                Host.objects.Remove(t.gameObject);
                t.gameObject.MarkDestroyed();
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Host.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => (Transform)components[0];

        public static GameObject Find(string name) =>
            Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (activeInHierarchy)
                foreach (var component in transform.GetComponentsInChildren<Component>(false)) component.Activated();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (var component in components) component.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The object itself and its descendants, inactive ones only when asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.Tree()
            .Where(t => includeInactive || t.gameObject.activeInHierarchy)
            .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        /// <summary>Called when the object becomes active in the hierarchy.</summary>
        internal virtual void Activated()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        internal bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    public enum Space
    {
        Self
    }

    /// <summary>
    /// A child's position is its parent's plus its local offset (the offset does not turn with the
    /// parent); euler angles add up the same way.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition, localEuler;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles
        {
            get => Wrap(parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler);
            set => localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles;
        }

        public Vector3 localEulerAngles
        {
            get => Wrap(localEuler);
            set => localEuler = value;
        }

        /// <summary>x is the pitch (down for positive), y the yaw; 0 faces +z.</summary>
        public Vector3 forward
        {
            get
            {
                var e = eulerAngles * Mathf.Deg2Rad;
                return new Vector3(MathF.Sin(e.y) * MathF.Cos(e.x), -MathF.Sin(e.x), MathF.Cos(e.y) * MathF.Cos(e.x));
            }
        }

        /// <summary>Setting it keeps the world position and angles.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var (p, e) = (position, eulerAngles);
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                (position, eulerAngles) = (p, e);
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public Transform FindChild(string name) => Find(name);

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0)
                          * (180 / MathF.PI);
        }

        public void Rotate(Vector3 eulers, Space relativeTo) => localEuler += eulers;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);

        static Vector3 Wrap(Vector3 v) => new Vector3((v.x % 360 + 360) % 360, (v.y % 360 + 360) % 360, (v.z % 360 + 360) % 360);
    }
}
