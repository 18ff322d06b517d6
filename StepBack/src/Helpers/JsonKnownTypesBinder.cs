/*
 * Maps types to and from short names for Json.NET type handling: BindToName writes the bare type
 * name with no assembly, and BindToType looks that name up in KnownTypes.
 */
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.Helpers
{

    public class JsonKnownTypesBinder : ISerializationBinder
    {
        public IList<System.Type> KnownTypes { get; set; }

        public JsonKnownTypesBinder()
        {
            KnownTypes =new List<System.Type>();
        }

        /// <summary>
        /// Gives null for a name that is not listed; SingleOrDefault throws when two known types
        /// share the name.
        /// </summary>
        public System.Type BindToType(string? assemblyName, string typeName)
            => KnownTypes.SingleOrDefault(t => t.Name == typeName);

        public void BindToName(System.Type serializedType, out string? assemblyName, out string? typeName)
        {
            if (serializedType == null)
            {
                throw new System.ArgumentNullException(nameof(serializedType));
            }

            // Just set the name and we don't need the assembly name
            assemblyName = null;
            typeName = serializedType.Name;
        }
    }

}
