// A stand-in for the Unity engine's objects, components and transforms; not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject, with a shallow copy of each component, into the scene at position.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only the object's own components are copied: children are not, fields still point at
            // the original's objects, and rotation is ignored. Unity clones the whole hierarchy.
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            foreach (var component in source.components)
            {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            return copy as T;
        }

        public static void Destroy(Object obj, float t = 0f) => Host.destroys.Add((obj, Time.time + t));

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Host.objects.SelectMany(o => o.components).OfType<T>().ToArray();

        internal void Kill()
        {
            destroyed = true;
            if (this is Component component) component.gameObject.components.Remove(component);
            if (this is not GameObject go) return;
            Host.objects.Remove(go);
            go.transform.SetParent(null);
            foreach (var child in go.transform.children.ToList()) child.gameObject.Kill();
            foreach (var c in go.components) c.destroyed = true;
        }

        internal object Copy() => MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable are never called in this stub, whereas Unity calls them as soon
            // as the component is added to an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.RunCoroutine(this, routine);
    }

    /// <summary>Keeps the world position; children move with their parent, without rotation or scale.</summary>
    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Here forward is a plain field set by LookAt, whereas Unity derives it from the rotation.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);

        public Transform parent => parentTransform;

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var delta = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += delta;
            }
        }

        public Vector3 localPosition
        {
            get => parentTransform == null ? worldPosition : worldPosition - parentTransform.position;
            set => position = parentTransform == null ? value : parentTransform.position + value;
        }

        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public void LookAt(Transform target) => forward = (target.position - worldPosition).normalized;

        internal bool IsUnder(Transform other) => this == other || (parentTransform != null && parentTransform.IsUnder(other));
    }
}
