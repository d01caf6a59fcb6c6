// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's "destroyed equals null" rule,
// Instantiate as a deep copy of a hierarchy (the engine's saved data in it, such as events with their persistent
// calls, copied too, pointing at the copies), and Destroy at the end of the frame. Not the engine.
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
        private readonly int _id = ++_nextId;
        [NonSerialized] internal bool destroyed;
        private string _name;

        public virtual string name { get => _name ?? GetType().Name; set => _name = value; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => _id;
        public override int GetHashCode() => _id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => $"{name} ({GetType().Name})";

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            StandInLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj)) obj.DestroyNow();
        }

        internal virtual void DestroyNow() => destroyed = true;

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (var go in GameObject.All.ToList())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (var c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Only components are collected here, so asking for typeof(GameObject) yields an empty
        /// array, whereas Unity returns the active GameObjects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).Cast<Object>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Clone(original, parent, null, null, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, null, position, rotation, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Clone(original, parent, position, rotation, true);
        public static Object Instantiate(Object original) => Clone(original, null, null, null, false);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, null, null, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, position, rotation, true);

        // Copies the hierarchy under the original's GameObject; references inside it point at the copies.
        private static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // This is a shallow copy, so reference-type fields such as lists are shared with
                // the original. Unity's Instantiate copies serialized fields into new objects.
                var copy = (Object)original.MemberwiseCloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var rootCopy = CloneTree(sourceGo, map);
            rootCopy.name = sourceGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && pair.Value is Component dst)
                    CopyFields(src, dst, map);
            var t = rootCopy.transform;
            if (parent != null) t.SetParent(parent, worldSpace && !position.HasValue);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            rootCopy.Activate(true);
            return original is GameObject ? rootCopy : map[original];
        }

        private object MemberwiseCloneObject() => MemberwiseClone();

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src, true);
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) go.AttachUnawakened(copy);
                map[c] = copy;
            }
            go.transform.CopyLocal(src.transform);
            foreach (var child in src.transform.children.ToList())
            {
                if (child.gameObject.destroyed) continue;
                var cc = CloneTree(child.gameObject, map);
                cc.transform.AttachTo(go.transform);
            }
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Serializable classes from outside the engine assembly, and public fields of
                    // types Unity does not serialize, such as dictionaries, end up as the same
                    // instance in the original and the copy. Unity gives each clone its own nested
                    // serialized objects and leaves unserialized fields at their initial values.
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return value;
                case Array arr:
                    var na = (Array)arr.Clone();
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) nl.Add(Remap(item, map));
                    return nl;
                // The engine's own saved data (an event and its persistent calls, a trigger entry): a copy of its own.
                case var _ when value.GetType().IsClass && !(value is Delegate) && value.GetType().IsSerializable &&
                                value.GetType().Assembly == typeof(Object).Assembly:
                    var copy = Activator.CreateInstance(value.GetType(), true);
                    for (var type = value.GetType(); type != typeof(object); type = type.BaseType)
                        foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(value), map));
                    return copy;
                default: return value;
            }
        }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
