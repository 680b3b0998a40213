// Stand-in for the Unity engine: objects, components and the transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool _destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed, bNull = (object)b == null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Instantiate(original, position);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true;
        internal bool _asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => _active && !_asset && !_destroyed
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Engine.Show(this, value);
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        // Itself first, then its children, depth first.
        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose default finds components only
            // on active objects.
            T found = GetComponent<T>();
            foreach (var child in transform._children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
            => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled != value) { _enabled = value; OnEnabledChanged(); } }
        }

        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    // Positions are kept in world space; rotation is the angle about z, in degrees.
    public class Transform : Component
    {
        /// <summary>
        /// Moving a parent leaves its children's positions unchanged here, unlike Unity, where
        /// children move with their parent.
        /// </summary>
        public Vector3 position;
        internal float _angle;
        [NonSerialized] Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();

        public Transform parent
        {
            get => _parent;
            set { _parent?._children.Remove(this); _parent = value; value?._children.Add(this); }
        }

        public Vector3 up
        {
            get => new Vector3(-MathF.Sin(_angle * MathF.PI / 180), MathF.Cos(_angle * MathF.PI / 180), 0);
            set => _angle = MathF.Atan2(-value.x, value.y) * 180 / MathF.PI;
        }

        /// <summary>
        /// Only the z angle is applied and x and y are ignored, unlike Unity, which rotates about
        /// all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => _angle += eulers.z;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
