// Stand-in for Unity's serialization of scene objects: which fields are serialized, the prefab (JSON) loader, and
// Instantiate's clone of a whole tree with inner references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class SerialFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields of a serializable type, neither readonly nor [NonSerialized].
        public static FieldInfo[] Of(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
                }
                s_Fields[type] = fields = list.ToArray();
            }
            return fields;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (ElementType(t) != null)
            {
                // A list of lists or an array of arrays passes here when its innermost element
                // type does; Unity does not serialize such nested collections.
                return (!t.IsArray || t.GetArrayRank() == 1) && IsSerializable(ElementType(t));
            }
            // Any value type outside the System namespaces passes here even without
            // [Serializable]; Unity serializes a user-defined struct only when it carries that
            // attribute.
            return !(t.Namespace ?? "").StartsWith("System") && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false));
        }

        // A class without a parameterless constructor is made uninitialized.
        public static object Create(Type t)
        {
            bool bare = !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null;
            return bare ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
        }

        public static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // An array or List<T> of `count` items.
        public static IList MakeList(Type t, int count, Func<int, object> item)
        {
            IList list = t.IsArray ? Array.CreateInstance(t.GetElementType(), count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < count; i++)
            {
                if (list.IsFixedSize)
                {
                    list[i] = item(i);
                }
                else
                {
                    list.Add(item(i));
                }
            }
            return list;
        }
    }

    internal static class Cloner
    {
        public static T Instantiate<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            // Only a GameObject or a Component can be cloned here; Unity's Instantiate also clones
            // other Object kinds, such as a ScriptableObject.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Instantiate takes a GameObject or a Component");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                root.m_Transform.m_LocalPosition = position.Value;
                root.m_Transform.m_Rotation = rotation;
            }
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            StandInPlayer.Awaken(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            Transform st = source.m_Transform;
            GameObject go = new GameObject(source.name, st is RectTransform, true) { m_ActiveSelf = source.m_ActiveSelf, tag = source.tag };
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalScale = st.m_LocalScale;
            t.m_Rotation = st.m_Rotation;
            if (st is RectTransform sr)
            {
                ((RectTransform)t).m_SizeDelta = sr.m_SizeDelta;
            }
            t.m_Parent = parent;
            parent?.m_Children.Add(t);
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c != st)
                {
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            st.m_Children.ForEach(child => CloneTree(child.m_GameObject, t, map));
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerialFields.Of(source.GetType()))
            {
                f.SetValue(target, Copy(f.GetValue(source), map));
            }
        }

        // Values are copied deep; Object references into the cloned tree point to the clone, others stay.
        private static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is IList list)
            {
                return SerialFields.MakeList(value.GetType(), list.Count, i => Copy(list[i], map));
            }
            object made = SerialFields.Create(value.GetType());
            CopyFields(value, made, map);
            return made;
        }
    }

    // Reads the prefab format of shared/DESIGN.md into a GameObject asset that lives outside the scene.
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static GameObject Load(AssetBundle bundle, string file, Dictionary<string, Object> cache, string key)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            List<(Component, JsonElement)> fills = new List<(Component, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, fills);
            cache[key] = root;
            foreach ((Component c, JsonElement entry) in fills)
            {
                foreach (JsonProperty p in entry.EnumerateObject())
                {
                    try
                    {
                        if (p.Name != "type")
                        {
                            SetField(c, p.Name, p.Value, root, bundle);
                        }
                    }
                    catch (Exception e)
                    {
                        cache.Remove(key);
                        throw new InvalidDataException(file + ": " + c.name + " " + c.GetType().Name + "." + p.Name + ": " + e.Message, e);
                    }
                }
            }
            return root;
        }

        private static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fills)
        {
            GameObject go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true, false);
            // Every object read from a prefab gets a RectTransform here. In Unity, an object that
            // is not a UI element has a plain Transform.
            RectTransform rt = (RectTransform)go.m_Transform;
            rt.m_Parent = parent;
            parent?.m_Children.Add(rt);
            go.tag = e.TryGetProperty("tag", out JsonElement tag) ? tag.GetString() : go.tag;
            go.m_ActiveSelf = !e.TryGetProperty("active", out JsonElement active) || active.GetBoolean();
            if (e.TryGetProperty("rect", out JsonElement rect))
            {
                rt.m_LocalPosition = rect.TryGetProperty("pos", out JsonElement pos) ? Vector(pos, 0) : rt.m_LocalPosition;
                rt.m_SizeDelta = rect.TryGetProperty("size", out JsonElement size) ? Vector(size, 0) : rt.m_SizeDelta;
                rt.m_LocalScale = rect.TryGetProperty("scale", out JsonElement scale) ? Vector(scale, 1) : rt.m_LocalScale;
                rt.m_Rotation = rect.TryGetProperty("rot", out JsonElement rot) ? Quaternion.Euler(0, 0, rot.GetSingle()) : rt.m_Rotation;
            }
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName) ?? throw new InvalidDataException("no component class " + typeName);
                    fills.Add((go.Attach((Component)Activator.CreateInstance(type, true)), c));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, rt, fills);
                }
            }
            return go;
        }

        private static Vector3 Vector(JsonElement a, float z)
            => new Vector3(a[0].GetSingle(), a[1].GetSingle(), a.GetArrayLength() > 2 ? a[2].GetSingle() : z);

        // A component class, by simple name, of this assembly or of a loaded one that uses it.
        private static Type FindType(string name)
        {
            if (!s_Types.TryGetValue(name, out Type found))
            {
                Assembly own = typeof(Component).Assembly;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm == own || Array.Exists(asm.GetReferencedAssemblies(), r => r.Name == own.GetName().Name))
                    {
                        found = Array.Find(asm.GetTypes(), t => !t.IsAbstract && t.Name == name && typeof(Component).IsAssignableFrom(t)) ?? found;
                    }
                }
                if (found != null)
                {
                    s_Types[name] = found;
                }
            }
            return found;
        }

        // The key names a serialized field, else the field m_<Key>.
        private static void SetField(Component c, string key, JsonElement value, GameObject root, AssetBundle bundle)
        {
            FieldInfo[] fields = SerialFields.Of(c.GetType());
            string alt = "m_" + char.ToUpperInvariant(key[0]) + key.Substring(1);
            FieldInfo field = Array.Find(fields, f => f.Name == key) ?? Array.Find(fields, f => f.Name == alt)
                ?? throw new InvalidDataException("no serialized field " + key + " or " + alt);
            field.SetValue(c, Convert(value, field.FieldType, root, bundle));
        }

        private static object Convert(JsonElement v, Type t, GameObject root, AssetBundle bundle)
        {
            if (v.ValueKind == JsonValueKind.Array && t == typeof(Color))
            {
                return new Color(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle(), v.GetArrayLength() > 3 ? v[3].GetSingle() : 1);
            }
            if (v.ValueKind == JsonValueKind.Array && (t == typeof(Vector2) || t == typeof(Vector3)))
            {
                Vector3 vector = Vector(v, 0);
                return t == typeof(Vector2) ? (Vector2)vector : vector;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                UnityEventBase ev = (UnityEventBase)SerialFields.Create(t);
                foreach (JsonElement call in v.EnumerateArray())
                {
                    string s = call.GetString();
                    int colon = s.LastIndexOf(':');
                    ev.AddPersistentCall(Resolve(s.Substring(0, colon), typeof(GameObject), root, bundle), s.Substring(colon + 1));
                }
                return ev;
            }
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                return Resolve(v.GetString(), t, root, bundle);
            }
            Type element = SerialFields.ElementType(t);
            if (element != null && v.ValueKind == JsonValueKind.Array)
            {
                return SerialFields.MakeList(t, v.GetArrayLength(), i => Convert(v[i], element, root, bundle));
            }
            return JsonUtility.ReadValue(v, t);
        }

        // "" is the root, "A/B" a path below it, "@Name" the prefab asset Name of the same bundle.
        private static Object Resolve(string path, Type t, GameObject root, AssetBundle bundle)
        {
            Transform found = path.StartsWith("@") ? null : path == "" ? root.m_Transform : root.m_Transform.Find(path);
            Object result = path.StartsWith("@") ? bundle.LoadAsset(path.Substring(1), t)
                : found == null ? null : t == typeof(GameObject) ? found.m_GameObject : found.m_GameObject.GetComponent(t);
            return result ?? throw new InvalidDataException("nothing of type " + t.Name + " at \"" + path + "\"");
        }
    }
}
