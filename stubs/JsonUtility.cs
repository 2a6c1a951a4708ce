// Stand-in for Unity's JsonUtility: public and [SerializeField] fields only, never properties; the text is
// handed to System.Text.Json.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        private static FieldInfo[] Fields(Type type) => Array.FindAll(
            type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
            f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))));

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            var node = new JsonObject();
            foreach (var f in Fields(obj.GetType())) node[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType, _options);
            return node.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        // The object is made with its parameterless constructor, then the fields found in the text are filled.
        public static T FromJson<T>(string json)
        {
            var obj = Activator.CreateInstance(typeof(T), true);
            if (!(JsonNode.Parse(json) is JsonObject node)) throw new ArgumentException("JSON parse error: not an object.");
            foreach (var f in Fields(typeof(T)))
                if (node.TryGetPropertyValue(f.Name, out var value)) f.SetValue(obj, value?.Deserialize(f.FieldType, _options));
            return (T)obj;
        }
    }
}
