// Stands in for UnityEngine.JsonUtility (through Newtonsoft.Json): the fields Unity serializes, enums as numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,   // a list from the text replaces the initial one
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        /// <summary>
        /// Malformed text throws Newtonsoft's JsonReaderException here, while Unity throws an
        /// ArgumentException.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, settings);

        // Unity's rule: public or [SerializeField] instance fields, not readonly/[NonSerialized], of a type it can
        // write (primitives, strings, enums, [Serializable] classes/structs, arrays and List<T> of them); no properties.
        internal static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        internal static bool IsWritableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsWritableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsWritableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);
        }

        class UnityFields : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var props = new List<JsonProperty>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!IsSerializedField(f) || !IsWritableType(f.FieldType)) continue;
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = p.Writable = true;
                        p.ValueProvider = new NoNulls(p.ValueProvider, f.FieldType);
                        props.Add(p);
                    }
                return props;
            }
        }

        // Unity never writes null: a null string is "", a null list or array is [], a null object has default fields.
        class NoNulls : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public NoNulls(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target)
            {
                object v = inner.GetValue(target);
                if (v != null) return v;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                return Engine.New(type);
            }
        }
    }
}
