// Stand-in for Unity's JsonUtility: public and [SerializeField] fields of [Serializable] classes, arrays and List<T>.
using System;
using System.Buffers;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
            using (Utf8JsonWriter w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                WriteValue(w, obj, obj.GetType());
            }
            return Encoding.UTF8.GetString(buffer.WrittenSpan);
        }

        // "" gives null.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            using JsonDocument doc = JsonDocument.Parse(json);
            return (T)ReadValue(doc.RootElement, typeof(T));
        }

        private static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string))
            {
                w.WriteStringValue((string)v ?? "");
            }
            else if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)v);
            }
            else if (t == typeof(float))
            {
                w.WriteNumberValue((float)v);
            }
            else if (t == typeof(double))
            {
                w.WriteNumberValue((double)v);
            }
            else if (t.IsEnum || t.IsPrimitive)
            {
                w.WriteNumberValue(System.Convert.ToInt64(v));
            }
            else if (SerialFields.ElementType(t) is Type element)
            {
                w.WriteStartArray();
                foreach (object item in (IList)v ?? Array.Empty<object>())
                {
                    WriteValue(w, item, element);
                }
                w.WriteEndArray();
            }
            else
            {
                v = v ?? SerialFields.Create(t);
                (v as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                w.WriteStartObject();
                foreach (FieldInfo f in SerialFields.Of(t))
                {
                    // Fields that reference UnityEngine.Object are skipped here, while Unity's
                    // JsonUtility writes them as instance IDs.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        w.WritePropertyName(f.Name);
                        WriteValue(w, f.GetValue(v), f.FieldType);
                    }
                }
                w.WriteEndObject();
            }
        }

        internal static object ReadValue(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return System.Convert.ChangeType(t == typeof(float) || t == typeof(double) || !v.TryGetInt64(out long l) ? v.GetDouble() : l, t);
            }
            Type element = SerialFields.ElementType(t);
            if (element != null)
            {
                return SerialFields.MakeList(t, v.GetArrayLength(), i => ReadValue(v[i], element));
            }
            object obj = SerialFields.Create(t);
            foreach (FieldInfo f in SerialFields.Of(t))
            {
                // Object reference fields are never read back here, so they keep whatever
                // SerialFields.Create gave them.
                if (!typeof(Object).IsAssignableFrom(f.FieldType) && v.TryGetProperty(f.Name, out JsonElement fv))
                {
                    f.SetValue(obj, ReadValue(fv, f.FieldType));
                }
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return obj;
        }
    }
}
