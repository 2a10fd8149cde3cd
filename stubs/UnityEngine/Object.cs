// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform. Only what the game calls; the frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Fakes Unity's object model: each new GameObject joins Engine.objects and keeps its own
    /// component list, Instantiate clones a whole tree by reflection, and Transform stores local
    /// values while world values are worked out through the parents.
    /// </summary>
    public class Object
    {
        public string name;
        /// <summary>Set at the end of the frame that destroyed it; from then on it equals null.</summary>
        [NonSerialized] internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        /// <summary>
        /// Clones the whole hierarchy of the original, copies component fields (pointing references
        /// into the original hierarchy at their counterparts) and places the clone at the root or
        /// under parent. A clone that is active in the hierarchy wakes before this returns.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object value = field.GetValue(from);
                    // Unlike Unity, which copies only public or SerializeField fields and gives
                    // the clone its own lists and arrays, this copies every field not marked
                    // NonSerialized, private ones included, and the clone shares list and array
                    // objects with the original.
                    if (value is Object reference && map.TryGetValue(reference, out var counterpart)) value = counterpart;
                    field.SetValue(to, value);
                }
            }
        }

        /// <summary>Carried out at the end of the frame, children included.</summary>
        public static void Destroy(Object obj) => Engine.MarkForDestroy(obj);

        /// <summary>Components of the type on objects that are active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        /// <summary>Every new object belongs to the current scene.</summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Showing an object wakes what it brings into the active hierarchy.</summary>
        public void SetActive(bool value)
        {
            if (value == active) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy) Engine.Wake(this);
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            if (activeInHierarchy) Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            // Unlike Unity, whose GetComponentInChildren by default skips components on inactive
            // objects, this also searches children that are hidden.
            return transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public bool CompareTag(string other) => tag == other;

        /// <summary>Calls the named method on every component of this object that has it.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToList()) Engine.Send(component, methodName);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public bool CompareTag(string other) => owner.tag == other;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        /// <summary>Setting the parent keeps the local values.</summary>
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position, rotation and scale; this one moves
            // the object because its local values stay as they were.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Unlike Unity, this ignores the parent's localScale, so a scaled parent does not
            // scale its children's world positions.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public int childCount => children.Count;

        /// <summary>A direct child by name, shown or hidden.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }
}
