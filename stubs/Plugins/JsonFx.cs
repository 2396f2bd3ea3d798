// Stand-in for the JsonFx.Json plug-in: the reader and writer the game calls, handing on to
// Newtonsoft.Json. Public fields and read-write properties, inherited ones included, are read and
// written; a get-only property (such as a protocol's ProtocolCode) is not written.
using System;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public class JsonReaderSettings
    {
        public bool AllowNullValueTypes = true;
        /// <summary>
        /// Never read by this stub's reader, unlike JsonFx, where it decides whether object keys
        /// without quotes are accepted.
        /// </summary>
        public bool AllowUnquotedObjectKeys = false;
    }

    internal class JsonFxContractResolver : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContractResolver(),
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            PropertyInfo info = member as PropertyInfo;
            if (info != null && (!info.CanWrite || info.GetSetMethod() == null))
            {
                property.ShouldSerialize = _ => false;
            }
            return property;
        }
    }

    public class JsonReader
    {
        private readonly string input;
        private readonly JsonReaderSettings settings;

        public JsonReader(string input) : this(input, new JsonReaderSettings())
        {
        }

        public JsonReader(string input, JsonReaderSettings settings)
        {
            this.input = input;
            this.settings = settings;
        }

        public object Deserialize(Type type)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            JsonSerializerSettings options = JsonFxContractResolver.Settings;
            if (settings != null && settings.AllowNullValueTypes)
            {
                options = new JsonSerializerSettings
                {
                    ContractResolver = options.ContractResolver,
                    MissingMemberHandling = options.MissingMemberHandling,
                    NullValueHandling = NullValueHandling.Ignore,
                };
            }
            return JsonConvert.DeserializeObject(input, type, options);
        }

        public T Deserialize<T>()
        {
            return (T)Deserialize(typeof(T));
        }
    }

    public class JsonWriter
    {
        private readonly StringBuilder output;

        public JsonWriter(StringBuilder output)
        {
            this.output = output;
        }

        public void Write(object value)
        {
            output.Append(JsonConvert.SerializeObject(value, JsonFxContractResolver.Settings));
        }
    }
}
