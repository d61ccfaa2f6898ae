// Part of the Unity engine stand-in: JsonUtility, which reads and writes the public fields of plain classes.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object)
                    return;
                // Unity makes the object without calling a constructor that takes arguments.
                if (!info.Type.IsValueType && info.Type.GetConstructor(Type.EmptyTypes) == null)
                    info.CreateObject = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(info.Type);
                // Only public fields remain here, so unlike Unity a private field marked
                // SerializeField is neither written nor read, and a public field marked
                // NonSerialized still is.
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                    if (!(info.Properties[i].AttributeProvider is FieldInfo))
                        info.Properties.RemoveAt(i);
            });
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty, TypeInfoResolver = resolver };
        }

        static readonly JsonSerializerOptions sCompact = Options(false);
        static readonly JsonSerializerOptions sPretty = Options(true);

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            return JsonSerializer.Deserialize(json, type, sCompact);
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? string.Empty : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? sPretty : sCompact);
        }
    }
}
