// A stand-in for the Ceras serializer, which the package registry does not serve. It holds only
// the members the engine calls (SerializerConfig, TargetMember, MemberConfig, Exclude,
// ReadonlyFieldHandling, VersionToleranceMode, CerasSerializer) and hands the real work to
// Newtonsoft.Json: the bytes are UTF-8 JSON that keeps the runtime types and shared references,
// so a deep copy or a save and load gives back the same object graph.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Ceras
{
    /// <summary>Which members of a type are written.</summary>
    [Flags]
    public enum TargetMember
    {
        None = 0,
        PublicFields = 1,
        PrivateFields = 2,
        PublicProperties = 4,
        PrivateProperties = 8,
        AllPublic = PublicFields | PublicProperties,
        All = PublicFields | PrivateFields | PublicProperties | PrivateProperties,
    }

    public enum ReadonlyFieldHandling
    {
        /// <summary>Readonly fields are written and read like any other.</summary>
        Members,
        /// <summary>Readonly fields are left out.</summary>
        ExcludeFromSerialization,
    }

    public enum VersionToleranceMode
    {
        Disabled,
        Standard,
    }

    /// <summary>Sets, for one type, which members are written; it wins over the config's defaults.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class MemberConfigAttribute : Attribute
    {
        public TargetMember TargetMembers { get; }
        public ReadonlyFieldHandling ReadonlyFieldHandling { get; }

        public MemberConfigAttribute(TargetMember targetMembers = TargetMember.AllPublic, ReadonlyFieldHandling readonlyFieldHandling = ReadonlyFieldHandling.Members)
        {
            TargetMembers = targetMembers;
            ReadonlyFieldHandling = readonlyFieldHandling;
        }
    }

    /// <summary>The field or property is never written.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ExcludeAttribute : Attribute { }

    public class VersionToleranceConfig
    {
        /// <summary>
        /// This serializer stores the mode but never reads it. Ceras, in Standard mode, writes type
        /// schema data so older data can still be read.
        /// </summary>
        public VersionToleranceMode Mode { get; set; } = VersionToleranceMode.Disabled;
    }

    public class SerializerConfig
    {
        public TargetMember DefaultTargets { get; set; } = TargetMember.AllPublic;
        public VersionToleranceConfig VersionTolerance { get; } = new VersionToleranceConfig();
    }

    public class CerasSerializer
    {
        readonly JsonSerializerSettings settings;

        public CerasSerializer(SerializerConfig config = null)
        {
            config = config ?? new SerializerConfig();
            settings = new JsonSerializerSettings
            {
                ContractResolver = new MemberResolver(config),
                TypeNameHandling = TypeNameHandling.Auto,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                // A type that was renamed or removed since the data was written is skipped, not fatal.
                MissingMemberHandling = MissingMemberHandling.Ignore,
                Converters = { new DelegateConverter() },
            };
        }

        /// <summary>
        /// This writes UTF-8 JSON text, whereas Ceras writes its own binary format, so bytes saved
        /// by one cannot be read by the other.
        /// </summary>
        public byte[] Serialize<T>(T obj)
        {
            // A new serializer each time, so the reference ids of one call never leak into another.
            var sw = new StringWriter();
            JsonSerializer.Create(settings).Serialize(sw, obj, typeof(T));
            return Encoding.UTF8.GetBytes(sw.ToString());
        }

        public T Deserialize<T>(byte[] buffer)
        {
            using (var reader = new JsonTextReader(new StringReader(Encoding.UTF8.GetString(buffer))))
                return JsonSerializer.Create(settings).Deserialize<T>(reader);
        }

        /// <summary>Picks the members of each type as MemberConfig (or the config) says.</summary>
        class MemberResolver : DefaultContractResolver
        {
            readonly SerializerConfig config;

            public MemberResolver(SerializerConfig _config)
            {
                config = _config;
                IgnoreSerializableAttribute = true;
                IgnoreSerializableInterface = true;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var attr = objectType.GetCustomAttribute<MemberConfigAttribute>(true);
                var targets = attr?.TargetMembers ?? config.DefaultTargets;
                bool skipReadonly = attr?.ReadonlyFieldHandling == ReadonlyFieldHandling.ExcludeFromSerialization;
                var members = new List<MemberInfo>();
                var names = new HashSet<string>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    foreach (var p in t.GetProperties(flags))
                    {
                        if (p.GetIndexParameters().Length > 0 || p.GetMethod == null || p.SetMethod == null) continue;
                        bool isPublic = p.GetMethod.IsPublic;
                        if (!targets.HasFlag(isPublic ? TargetMember.PublicProperties : TargetMember.PrivateProperties)) continue;
                        if (p.IsDefined(typeof(ExcludeAttribute)) || !names.Add(p.Name)) continue;
                        members.Add(p);
                    }
                    foreach (var f in t.GetFields(flags))
                    {
                        if (f.IsDefined(typeof(ExcludeAttribute)) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                        if (skipReadonly && f.IsInitOnly) continue;
                        bool backing = f.IsDefined(typeof(CompilerGeneratedAttribute));
                        if (backing)
                        {
                            // An auto-property's backing field goes with its property.
                            var owner = t.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), flags);
                            if (owner == null || owner.IsDefined(typeof(ExcludeAttribute)) || names.Contains(owner.Name)) continue;
                            if (!targets.HasFlag(owner.GetMethod?.IsPublic == true ? TargetMember.PublicProperties : TargetMember.PrivateProperties)) continue;
                        }
                        else if (!targets.HasFlag(f.IsPublic ? TargetMember.PublicFields : TargetMember.PrivateFields)) continue;
                        if (!names.Add(f.Name)) continue;
                        members.Add(f);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var prop = base.CreateProperty(member, memberSerialization);
                prop.PropertyName = member.Name;
                prop.Readable = true;
                prop.Writable = true;
                prop.Ignored = false;
                return prop;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                // Types without a parameterless constructor are made blank and then filled.
                if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    contract.DefaultCreator = () => FormatterServices.GetUninitializedObject(objectType);
                return contract;
            }
        }

        /// <summary>
        /// A delegate is written as its method and its target, and made again from them on read.
        /// </summary>
        class DelegateConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Delegate).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var list = ((Delegate)value).GetInvocationList();
                writer.WriteStartArray();
                foreach (var d in list)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName("type");
                    writer.WriteValue(d.Method.DeclaringType.AssemblyQualifiedName);
                    writer.WritePropertyName("method");
                    writer.WriteValue(d.Method.ToString());
                    writer.WritePropertyName("target");
                    serializer.Serialize(writer, d.Target, typeof(object));
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                Delegate result = null;
                reader.Read();
                while (reader.TokenType != JsonToken.EndArray)
                {
                    string typeName = null, methodName = null;
                    object target = null;
                    reader.Read();
                    while (reader.TokenType == JsonToken.PropertyName)
                    {
                        var name = (string)reader.Value;
                        reader.Read();
                        if (name == "type") typeName = (string)reader.Value;
                        else if (name == "method") methodName = (string)reader.Value;
                        else target = serializer.Deserialize(reader, typeof(object));
                        reader.Read();
                    }
                    var method = Type.GetType(typeName, true).GetMethods(flags).First(m => m.ToString() == methodName);
                    var d = method.IsStatic ? Delegate.CreateDelegate(objectType, method) : Delegate.CreateDelegate(objectType, target, method);
                    result = Delegate.Combine(result, d);
                    reader.Read();
                }
                return result;
            }
        }
    }
}
