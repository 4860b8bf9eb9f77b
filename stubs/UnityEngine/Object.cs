// Stand-in for the Unity engine (not Unity's code): objects, scene lookup, Instantiate and Destroy,
// written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        internal static readonly Dictionary<int, Object> _byId = new Dictionary<int, Object>();
        private readonly int _id;
        private string _name = "";
        internal bool _destroyed;

        public Object()
        {
            _id = ++_nextId;
            _byId[_id] = this;
        }

        public virtual string name { get { return _name; } set { _name = value; } }

        public int GetInstanceID() { return _id; }

        private static bool IsNull(Object o) { return o is null || o._destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && _destroyed; }

        public override int GetHashCode() { return _id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, null, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, null, null, parent); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, position, rotation, parent);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine._objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                found.AddRange(go._components.OfType<T>());
            }
            return found.ToArray();
        }

        // Copies a hierarchy with its serialized fields; references into the copied hierarchy are
        // pointed at the copies.
        private static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            // An original that is neither a Component nor a GameObject, such as a
            // ScriptableObject, fails this cast and throws InvalidCastException, whereas Unity's
            // Instantiate clones any Object.
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, position.HasValue);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            clone._asset = false;
            clone.Awaken();
            return (T)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go._asset = true;
            go.tag = source.tag;
            go.layer = source.layer;
            go._active = source._active;
            if (source.transform is RectTransform rect)
            {
                go.MakeRectTransform();
                ((RectTransform)go.transform).anchoredPosition = rect.anchoredPosition;
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component comp in source._components)
            {
                if (comp is Transform) continue;
                var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
                go.Attach(copy);
                map[comp] = copy;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy._asset = false;
            }
            return go;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
                }
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 7) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        [NonSerialized] internal bool _awoken;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public bool TryGetComponent<T>(out T component) { return _gameObject.TryGetComponent(out component); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }
        public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true;
        internal bool _asset;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws when a tag not defined in
        /// the project is assigned or searched for.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine._objects.Add(this);
            foreach (Type type in components) AddComponent(type);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._active || t.gameObject._asset) return false;
                }
                return !_destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            if (value) Awaken();
            else Engine.StopCoroutines(this);
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour mb) Engine._behaviours.Add(mb);
        }

        // A RectTransform takes the plain Transform's place, as adding one does in Unity.
        internal void MakeRectTransform()
        {
            var rect = new RectTransform();
            Transform old = transform;
            Attach(rect);
            _components.Remove(rect);
            _components[_components.IndexOf(old)] = rect;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            foreach (Transform child in old) child._parent = rect;
            rect._children.AddRange(old._children);
            transform = rect;
            if (old.parent != null)
            {
                List<Transform> siblings = old.parent._children;
                siblings[siblings.IndexOf(old)] = rect;
                rect._parent = old.parent;
            }
        }

        // Runs Awake on every component of the hierarchy that is active and has not woken yet.
        internal void Awaken()
        {
            if (!activeInHierarchy) return;
            foreach (Component component in _components.ToArray())
            {
                if (component._awoken || component._destroyed) continue;
                component._awoken = true;
                if (component is MonoBehaviour mb) Engine.Call(mb, "Awake");
            }
            foreach (Transform child in transform) child.gameObject.Awaken();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                MakeRectTransform();
                return transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Awaken();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed) return t;
            }
            return default(T);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed) found.Add(t);
            }
            foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        // Calls the named method on each script of an active object; a method that returns an
        // IEnumerator runs as a coroutine, as animation events do.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour mb in _components.OfType<MonoBehaviour>().ToArray()) Engine.Call(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Only a whole-name match is tried here. Unity's Find also reads a name containing '/'
            // as a path through the hierarchy.
            return Engine._objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine._objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
