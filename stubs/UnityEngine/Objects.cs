// Part of the stand-in for the Unity engine: objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of engine objects; a destroyed object equals null, as in Unity.</summary>
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && _destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>A prefab or object becomes a new object with the same components; a material is copied.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Material)
            {
                return (T)(Object)new Material((Material)(Object)original);
            }
            // Only a Material or a GameObject can be copied here, and any other original fails
            // this cast; Unity's Instantiate also copies a component, returning the clone's
            // matching component, and other assets.
            GameObject source = (GameObject)(Object)original;
            Dictionary<string, string> outer = Wiring.placements;
            List<string> outerInactive = Wiring.inactive;
            Wiring.placements = source._placements;
            Wiring.inactive = source._inactive;
            try
            {
                return (T)(Object)Scene.Build(source.name + "(Clone)", source._prefabTypes ?? source._components.Skip(1).Select(c => c.GetType()).ToList(), null);
            }
            finally
            {
                Wiring.placements = outer;
                Wiring.inactive = outerInactive;
            }
        }

        /// <summary>Destroys at once (callers iterate over snapshots).</summary>
        public static void Destroy(Object obj)
        {
            // Unity defers the actual destruction until after the current frame's update loop;
            // here it happens during this call.
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject)
            {
                Scene.DestroyObject((GameObject)obj);
            }
            else if (obj is Component)
            {
                Scene.DestroyComponent((Component)obj);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Scene.objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).OfType<T>().FirstOrDefault();
        }
    }

    /// <summary>An object in the scene: a transform, components and children.</summary>
    public class GameObject : Object
    {
        internal List<Component> _components = new List<Component>();
        internal List<Type> _prefabTypes;
        internal Dictionary<string, string> _placements;
        internal List<string> _inactive;
        internal bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new RectTransform();
            t._gameObject = this;
            _components.Add(t);
            Scene.objects.Add(this);
        }

        /// <summary>A prefab asset: not in the scene, only its component types.</summary>
        internal GameObject(string name, List<Type> prefabTypes)
        {
            this.name = name;
            _prefabTypes = prefabTypes;
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)_components[0]; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            Scene.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = Scene.Attach(this, type);
            Wiring.Wire(c);
            Scene.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return _components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            T own = GetComponent<T>();
            return own != null || transform.parent == null ? own : transform.parent.gameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>A part of a game object.</summary>
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
    }

    /// <summary>Position and rotation, relative to the parent.</summary>
    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            Scene.ActiveChanged(gameObject, was);
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            // No scale is applied, because a transform here has only position and rotation;
            // Unity's TransformPoint also multiplies by the scale, and position and
            // InverseTransformPoint follow the same rule here.
            Vector3 local = localPosition + localRotation * p;
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
            return Quaternion.Inverse(localRotation) * (inParent - localPosition);
        }

        /// <summary>
        /// worldUp must be passed here; Unity's LookAt defaults it to Vector3.up.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }

    /// <summary>The transform of a UI object (here every object has one).</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Scene.Activate(this);
                    }
                    else
                    {
                        Scene.Deactivate(this);
                    }
                }
            }
        }
    }

    /// <summary>A script: receives Awake, OnEnable, Start, Update, ... by name, and runs coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _onEnabled;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine, frame = Time.frameCount };
            c.Step();
            if (!c.done)
            {
                Scene.coroutines.Add(c);
            }
            return c;
        }

        /// <summary>Calls the method by name; runs it as a coroutine when it returns IEnumerator.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            object result = Scene.Call(this, Scene.Find(GetType(), methodName, args.Length), args);
            return result is IEnumerator ? StartCoroutine((IEnumerator)result) : null;
        }
    }

    /// <summary>A running coroutine: each yield waits a frame.</summary>
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
        }
    }

    /// <summary>Marks a private field as serialized (and so wired, see Wiring).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>Adding the component also adds the required one.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Only the one-type form exists; Unity's RequireComponent also takes two or three types,
        /// kept in m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
