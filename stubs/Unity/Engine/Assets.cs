// Stand-in for UnityEngine.Resources, AssetBundle and GUIUtility. The game's art and prefabs are not in the repo, so
// a load returns a blank placeholder of the asked type named after the asset (the same one for the same name); a
// GameObject placeholder is a bare prefab, outside the scene until instantiated. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> Loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            lock (Loaded)
            {
                var key = (path.ToLowerInvariant(), systemTypeInstance);
                if (Loaded.TryGetValue(key, out var o) && o) return o;
                return Loaded[key] = Placeholder.Make(systemTypeInstance, Path.GetFileName(path));
            }
        }

        // No folder of assets exists here, so a folder holds nothing.
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class Placeholder
    {
        // Stand-in only: lets the host dress a blank GameObject asset by its name (scripts, named parts) when first made.
        public static Action<GameObject> Dress;

        // A blank asset of the type: a bare GameObject kept out of the scene, or a new instance; null for a component
        // or a type with no parameterless constructor.
        internal static Object Make(Type type, string name)
        {
            Object o;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var go = new GameObject(name);
                Dress?.Invoke(go);
                foreach (var part in go.GetComponentsInChildren<Transform>(true)) GameObject.All.Remove(part.gameObject);
                o = go;
            }
            else if (typeof(Component).IsAssignableFrom(type) ||
                     type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public class AssetBundle : Object
    {
        private static readonly HashSet<string> Open = new HashSet<string>();
        private readonly Dictionary<(string, Type), Object> _assets = new Dictionary<(string, Type), Object>();
        private string _path;

        // Any existing file is taken as a bundle; a missing file, or one already loaded and not unloaded, gives null.
        public static AssetBundle LoadFromFile(string path)
        {
            var full = Path.GetFullPath(path);
            lock (Open)
            {
                if (!File.Exists(full)) { Debug.LogError($"Unable to open archive file: {path}"); return null; }
                if (!Open.Add(full))
                {
                    Debug.LogError($"The AssetBundle '{path}' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
            }
            return new AssetBundle { _path = full, name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            lock (_assets)
            {
                var key = (name.ToLowerInvariant(), typeof(T));
                if (_assets.TryGetValue(key, out var o) && o) return (T)o;
                return (T)(_assets[key] = Placeholder.Make(typeof(T), name));
            }
        }

        // Unload(true) also destroys the assets loaded from it; copies already instantiated stay.
        public void Unload(bool unloadAllLoadedObjects)
        {
            lock (Open) Open.Remove(_path);
            if (unloadAllLoadedObjects)
                foreach (var asset in _assets.Values.Where(a => a)) DestroyImmediate(asset, true);
            destroyed = true;
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
