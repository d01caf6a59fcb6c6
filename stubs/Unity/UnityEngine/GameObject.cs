// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components, and the scene's object list.
// Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        private bool _activeSelf = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public GameObject gameObject => this;
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform, typeof(Transform));
            All.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        // Used by Instantiate: a bare copy of the source's own values, its components attached later.
        internal GameObject(GameObject source, bool _)
        {
            name = source.name;
            tag = source.tag;
            layer = source.layer;
            _activeSelf = source._activeSelf;
            transform = (Transform)Activator.CreateInstance(source.transform.GetType(), true);
            Attach(transform, transform.GetType());
            All.Add(this);
        }

        private void Attach(Component c, Type type)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void AttachUnawakened(Component c) => Attach(c, c.GetType());

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rect = new RectTransform();
                rect.CopyLocal(transform);
                transform.ReplaceWith(rect);
                components[components.IndexOf(transform)] = rect;
                rect.gameObject = this;
                transform = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c, componentType);
            foreach (var required in RequireComponent.Of(componentType))
                if (GetComponent(required) == null) AddComponent(required);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToList()) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Activate(now);
        }

        // Runs Awake/OnEnable (or OnDisable) down the hierarchy for what changed its active state.
        internal void Activate(bool active)
        {
            if (active && !activeInHierarchy) return;
            foreach (var c in components.ToList())
                if (!c.destroyed)
                {
                    if (active) c.Activate();
                    else c.Deactivate();
                }
            foreach (var child in transform.children.ToList())
                if (child.gameObject._activeSelf) child.gameObject.Activate(active);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToList()) c.InvokeMessage(methodName, value);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            if (activeInHierarchy) Activate(false);
            foreach (var c in components.ToList()) c.DestroyNow();
            destroyed = true;
            transform.SetParent(null, false);
            All.Remove(this);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in All.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]).ToList())
                {
                    var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return All.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => All.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => All.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type a, Type b, Type c) : this(a, b) { m_Type2 = c; }

        internal static IEnumerable<Type> Of(Type type) =>
            type.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>()
                .SelectMany(r => new[] { r.m_Type0, r.m_Type1, r.m_Type2 }).Where(t => t != null);
    }
}
