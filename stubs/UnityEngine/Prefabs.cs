// Stand-in for Unity's Resources and prefab instancing. The app's scenes and prefabs are not in this
// repo: a prefab path is built from the plain table in PrefabTable.cs (the component types on its
// root, the cell prefab a GameObject field holds, array lengths and named children), and every other
// serialized Component or GameObject field still null gets a blank placeholder child named after the
// field. Instances are named like the prefab, without "(Clone)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class PrefabEntry
    {
        public readonly Type[] Components;
        /// <summary>GameObject field name → the prefab path it holds.</summary>
        public Dictionary<string, string> Prefabs { get; } = new Dictionary<string, string>();
        /// <summary>Array or list field name → its length.</summary>
        public Dictionary<string, int> Lengths { get; } = new Dictionary<string, int>();
        /// <summary>Child path → the component types on it.</summary>
        public Dictionary<string, Type[]> Children { get; } = new Dictionary<string, Type[]>();
        /// <summary>Fields or child paths whose object starts inactive.</summary>
        public HashSet<string> Inactive { get; } = new HashSet<string>();
        /// <summary>Field → a member of its component and the value the prefab gives it.</summary>
        public List<Tuple<string, string, object>> Values { get; } = new List<Tuple<string, string, object>>();
        /// <summary>Widget field (or array field) → its event list and the root's method it calls.</summary>
        public List<Tuple<string, string, string>> Events { get; } = new List<Tuple<string, string, string>>();

        public PrefabEntry(params Type[] components) { Components = components; }

        public PrefabEntry Prefab(string field, string path) { Prefabs[field] = path; return this; }
        public PrefabEntry Length(string field, int length) { Lengths[field] = length; return this; }
        public PrefabEntry Child(string path, params Type[] components) { Children[path] = components; return this; }
        public PrefabEntry Hidden(string name) { Inactive.Add(name); return this; }
        /// <summary>The widget's event (onClick, onChange) calls the root's method, as the prefab wires it.</summary>
        public PrefabEntry On(string field, string eventList, string method) { Events.Add(Tuple.Create(field, eventList, method)); return this; }
        /// <summary>A value the prefab holds, such as a popup list's items.</summary>
        public PrefabEntry Set(string field, string member, object value) { Values.Add(Tuple.Create(field, member, value)); return this; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only a GameObject request for a path listed in PrefabTable finds anything here;
            // Unity also loads other asset types, such as a Sprite or a TextAsset, from a
            // Resources folder.
            if (systemTypeInstance == typeof(GameObject) && PrefabTable.Entries.ContainsKey(path))
            {
                if (!assets.TryGetValue(path, out GameObject asset))
                    assets[path] = asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true) { prefabPath = path };
                return asset;
            }
            // Unity returns null for a missing asset without logging, while this stub also writes
            // a warning.
            Debug.LogWarning("Resources.Load - nothing at " + path + " (" + systemTypeInstance.Name + ")");
            return null;
        }

        /// <summary>
        /// Unity's one-argument Load accepts an asset of any type, while this stub asks for a
        /// GameObject only.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        /// <summary>
        /// Nothing is unloaded and a fresh AsyncOperation is returned, while Unity frees the assets
        /// that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>
        /// Empty body: the asset stays loaded, while Unity unloads it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    internal static class Prefabs
    {
        const int MaxDepth = 4;

        public static GameObject Instantiate(GameObject source, Transform parent)
        {
            GameObject go;
            // A loaded prefab is rebuilt from its PrefabTable entry, so changes made to the loaded
            // asset or its children never reach the instance, while Unity's Instantiate copies the
            // original as it stands.
            if (source.prefabPath != null) go = Build(source.prefabPath);
            else
            {
                go = new GameObject(source.name, true);
                // For other objects only the component types are copied, not field values or
                // children, and empty serialized fields then get placeholders; Unity copies the
                // whole hierarchy with its values.
                foreach (Component c in source.components.Where(c => !(c is Transform))) if (go.GetComponent(c.GetType()) == null) go.AddComponent(c.GetType());
                Fill(go, new PrefabEntry(), string.Empty, 0);
                if (!source.activeSelf) go.SetActive(false);
            }
            go.isAsset = false;
            if (parent != null) go.transform.SetParent(parent, false);
            else
            {
                EngineLoop.AddRoot(go);
                EngineLoop.ActivationChanged(go, false);
            }
            return go;
        }

        static GameObject Build(string path)
        {
            PrefabEntry entry = PrefabTable.Entries[path];
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
            foreach (Type t in entry.Components) if (go.GetComponent(t) == null) go.AddComponent(t);
            foreach (var child in entry.Children)
            {
                GameObject c = ChildAt(go, child.Key);
                foreach (Type t in child.Value) if (c.GetComponent(t) == null) c.AddComponent(t);
            }
            Fill(go, entry, string.Empty, 0);
            foreach (var child in entry.Children.Where(c => c.Value.Length > 0)) Fill(ChildAt(go, child.Key), entry, child.Key + "/", 1);
            foreach (var value in entry.Values)
            {
                object widget = FieldValue(go, value.Item1);
                FieldInfo field = widget.GetType().GetField(value.Item2);
                if (field != null) field.SetValue(widget, value.Item3);
                else widget.GetType().GetProperty(value.Item2).SetValue(widget, value.Item3);
            }
            foreach (var wire in entry.Events) Wire(go, wire.Item1, wire.Item2, wire.Item3);
            foreach (string name in entry.Inactive)
            {
                Transform t = go.transform.Find(name);
                if (t != null) t.gameObject.SetActive(false);
            }
            return go;
        }

        static void Wire(GameObject root, string field, string eventList, string method)
        {
            MonoBehaviour target = root.GetComponents<MonoBehaviour>().First(c => EngineLoop.FindMethod(c.GetType(), method) != null);
            object value = FieldValue(root, field);
            foreach (object widget in value is Array many ? many.Cast<object>() : new[] { value })
            {
                IList list = (IList)widget.GetType().GetField(eventList).GetValue(widget);
                list.Add(Activator.CreateInstance(list.GetType().GetGenericArguments()[0], target, method));
            }
        }

        static object FieldValue(GameObject root, string field)
        {
            return root.components.Select(c => c.GetType().GetField(field)?.GetValue(c)).First(v => v != null);
        }

        static GameObject ChildAt(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    GameObject c = new GameObject(part, true);
                    c.transform.SetParent(t, false);
                    next = c.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        /// <summary>A descendant the table names (its children may nest), found by its own name.</summary>
        static GameObject Named(Transform t, string name)
        {
            foreach (Transform c in t.children)
            {
                GameObject hit = c.name == name ? c.gameObject : Named(c, name);
                if (hit != null) return hit;
            }
            return null;
        }

        static bool Serialized(FieldInfo f)
        {
            // Unlike Unity, which still serializes a HideInInspector field and only hides it in
            // the Inspector, this stub treats such a field as unserialized and never fills it.
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static bool IsUnityRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        /// <summary>Fills the serialized fields of every component on go, as the prefab would.</summary>
        static void Fill(GameObject go, PrefabEntry entry, string prefix, int depth)
        {
            foreach (Component comp in go.components.ToArray())
            {
                if (comp is Transform) continue;
                for (Type type = comp.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(Serialized))
                    {
                        object current = f.GetValue(comp);
                        if (current is Array sized && f.FieldType.IsArray)
                        {
                            for (int i = 0; i < sized.Length; i++)
                                if (sized.GetValue(i) == null) sized.SetValue(Element(go, f.FieldType.GetElementType(), f.Name + i, entry, prefix, depth), i);
                            continue;
                        }
                        if (current != null) continue;
                        object value = Placeholder(go, comp, f.FieldType, f.Name, entry, prefix, depth);
                        if (value != null) f.SetValue(comp, value);
                    }
                }
            }
        }

        static object Placeholder(GameObject go, Component owner, Type type, string name, PrefabEntry entry, string prefix, int depth)
        {
            if (type == typeof(string)) return string.Empty;
            if (IsAsset(type)) return Asset(type, name);
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (type.IsArray || isList)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                entry.Lengths.TryGetValue(prefix + name, out int length);
                IList items = type.IsArray ? (IList)Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < length; i++)
                {
                    object item = Element(go, element, name + i, entry, prefix, depth);
                    if (type.IsArray) items[i] = item; else items.Add(item);
                }
                return items;
            }
            if (!IsUnityRef(type) || depth >= MaxDepth) return null;
            if (type == typeof(GameObject) && entry.Prefabs.TryGetValue(prefix + name, out string prefabPath))
                return Resources.Load(prefabPath, typeof(GameObject));
            if (typeof(MonoBehaviour).IsAssignableFrom(type) && !typeof(UIRect).IsAssignableFrom(type))
            {
                // A component of that type on this object or above it, as an owner the prefab links.
                for (Transform t = go.transform; t != null; t = t.parent)
                {
                    Component above = t.gameObject.components.FirstOrDefault(c => type.IsInstanceOfType(c) && c != owner);
                    if (above != null) return above;
                }
            }
            return Child(go, type, name, entry, prefix, depth);
        }

        static bool IsAsset(Type t) { return t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(AudioClip) || t == typeof(TextAsset); }

        /// <summary>Art and sound that this repo does not hold: a blank placeholder named after the field.</summary>
        static Object Asset(Type type, string name)
        {
            Object asset = type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        static object Element(GameObject go, Type element, string name, PrefabEntry entry, string prefix, int depth)
        {
            if (IsUnityRef(element)) return Child(go, element, name, entry, prefix, depth);
            if (IsAsset(element)) return Asset(element, name);
            return element.IsValueType ? Activator.CreateInstance(element) : null;
        }

        static object Child(GameObject go, Type type, string name, PrefabEntry entry, string prefix, int depth)
        {
            if (type.IsAbstract) return null;
            GameObject child = Named(go.transform, name) ?? ChildAt(go, name);
            if (entry.Inactive.Contains(prefix + name)) child.SetActive(false);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            Component c = child.GetComponent(type) ?? child.AddComponent(type);
            Fill(child, entry, prefix + name + "/", depth + 1);
            return c;
        }
    }
}
