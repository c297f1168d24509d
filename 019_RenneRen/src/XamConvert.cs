/*
 * Wraps Newtonsoft JSON with fixed settings. Null members are left out, and a type name is written
 * only where the runtime type differs from the declared one. When reading, those type names are
 * honoured but passed through a binder that rejects any type outside this assembly.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RenneRen
{
    public class XamConvert
    {
        private static readonly XamTypeBinder _xamTypeBinder = new XamTypeBinder();

        private class XamTypeBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                // Rejects names that do not resolve as well as types from other assemblies. For
                // example, a System type named in $type throws JsonSerializationException.
                if (type == null || type.GetTypeInfo().Assembly != typeof(XamConvert).GetTypeInfo().Assembly)
                {
                    throw new JsonSerializationException("Type is not permitted: " + typeName);
                }
                return type;
            }
        }

        public static string SerializeObject<T>(T obj)
        {
            // Serializes as T, so any member declared as a base class gets a $type entry; no
            // binder is used when writing.
            return JsonConvert.SerializeObject(obj, typeof(T), new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore, TypeNameHandling = TypeNameHandling.Auto });
        }

        public static string SerializeObject(object obj, Type objType)
        {
            return JsonConvert.SerializeObject(obj, objType, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore, TypeNameHandling = TypeNameHandling.Auto });
        }

        public static T DeserializeObject<T>(string serializedJsonString)
        {
            return JsonConvert.DeserializeObject<T>(serializedJsonString, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore, TypeNameHandling = TypeNameHandling.Auto, Binder = _xamTypeBinder });
        }

        public static object DeserializeObject(string serializedJsonString, Type objType)
        {
            return JsonConvert.DeserializeObject(serializedJsonString, objType, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore, TypeNameHandling = TypeNameHandling.Auto, Binder = _xamTypeBinder });
        }
    }
}
