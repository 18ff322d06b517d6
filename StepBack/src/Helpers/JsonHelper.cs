/*
 * Wraps Newtonsoft.Json serialisation to and from streams and strings. The stream and
 * string-writer methods build a serializer that binds type names through a JsonKnownTypesBinder, a
 * new empty one unless the caller passes one, and the two writing methods also write enums as
 * their names. The one-argument Serialize and the string Deserialize use JsonConvert with its
 * default settings instead.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;

namespace StepBack.Helpers
{
    public static class JsonHelper
    {

            public static void Serialize(
                object value, 
                Stream s, 
                Newtonsoft.Json.Formatting f = Newtonsoft.Json.Formatting.None, JsonKnownTypesBinder binder = null)
            {
                // Disposing the StreamWriter also disposes the stream, so s cannot be used after
                // this call.
                using (var sw = new StreamWriter(s))
                using (var writer = new JsonTextWriter(sw))
                {
                    var ser = new JsonSerializer
                    {
                        Formatting = f,
                        SerializationBinder = binder ?? new JsonKnownTypesBinder()

                    };

                    ser.Converters.Add(new StringEnumConverter());
                    ser.Serialize(writer, value);
                    writer.Flush();
                }
            }

        public static string SerializeToString(object value,
            Newtonsoft.Json.Formatting f = Newtonsoft.Json.Formatting.None, JsonKnownTypesBinder binder = null)
        {
            TextWriter sw = new StringWriter();
            using (var writer = new JsonTextWriter(sw))
            {
                var ser = new JsonSerializer
                {
                    Formatting = f,
                   SerializationBinder = binder ?? new JsonKnownTypesBinder()

                };

                ser.Converters.Add(new StringEnumConverter());
                ser.Serialize(writer, value);
            }
            // Read after the JsonTextWriter is disposed, which flushes the serialised text into
            // the StringWriter first.
            return sw.ToString();
        }

        /// <summary>
        /// No converter is added when reading, and the stream is disposed along with the reader.
        /// </summary>
        public static T Deserialize<T>(Stream s, JsonKnownTypesBinder binder = null)
        {
            using (var sr = new StreamReader(s))
            using (var reader = new JsonTextReader(sr))
            {
                var ser = new JsonSerializer
                {
                    SerializationBinder = binder ?? new JsonKnownTypesBinder()
                };
                return ser.Deserialize<T>(reader);
            }
        }

        public static String Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string str)
        {
            return JsonConvert.DeserializeObject<T>(str);
        }
    }
}
