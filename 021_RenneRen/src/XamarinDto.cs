/*
 * Packages a remote call as a class name, a method name and JSON-encoded arguments, then wraps it
 * with account keys in a request that may be gzip-compressed. XamarinRequest builds a
 * XamarinDtoInfo, serializes it through XamConvert and then optionally passes the JSON to
 * Compression.Compress, so each argument ends up as a JSON string nested inside the outer JSON.
 * XamConvert applies one set of Json.NET settings: nulls are skipped, and type names are written
 * where a runtime type differs from the declared one. Reading refuses type names from other
 * assemblies, and a value declared as DateTime is relabeled UTC before writing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RenneRen
{
    public class XamarinDtoInfo
    {
        public string ClassName;
        public string MethodName;

        /// <summary>
        /// These parameters are serialized objects so parameters can be any form of object, but beware that the DTOs should use basic
        /// types to simplify the logic.
        /// </summary>
        public List<string> ListSerializedParameters = new List<string>();

        /// <summary>
        /// Leaves both names null and the argument list empty; Json.NET can create the object
        /// through it and fill the fields afterwards.
        /// </summary>
        public XamarinDtoInfo() { }

        /// <summary>
        /// Each argument is serialized separately with its runtime type, keeping the order of
        /// arrayParams; a null argument gives a null Type, which ScrubData passes through
        /// unchanged.
        /// </summary>
        public XamarinDtoInfo(string className, string methodName, object[] arrayParams)
        {
            ClassName = className;
            MethodName = methodName;
            foreach (var parameter in arrayParams)
            {
                ListSerializedParameters.Add(XamConvert.SerializeObject(parameter, parameter?.GetType()));
            }
        }
    }

    /// <summary>
    /// Outer envelope; XamarinDtoInfoJson holds either plain JSON of a XamarinDtoInfo or its
    /// compressed text.
    /// </summary>
    public class XamarinRequest
    {
        public string XamarinDtoInfoJson;

        public long RegKeyNum;
        public long ClinicNum;

        public string RequestKey;

        public XamarinRequest() { }

        /// <summary>
        /// With compress set, XamarinDtoInfoJson becomes "1:" followed by Base64 gzip text;
        /// Compression.HasIndicator detects that prefix and Decompress strips it before decoding.
        /// </summary>
        public XamarinRequest(string className, string methodName, object[] arrayParams, long regKeyNum, long clinicNum, string requestKey, bool compress)
        {


            var dtoInfoJson = XamConvert.SerializeObject<XamarinDtoInfo>(new XamarinDtoInfo(className, methodName, arrayParams));

            if (compress)
            {
                // Must follow serialization, because Compress works on the finished JSON text.
                dtoInfoJson = Compression.Compress(dtoInfoJson, true);
            }

            XamarinDtoInfoJson = dtoInfoJson;
            RegKeyNum = regKeyNum;
            ClinicNum = clinicNum;
            RequestKey = requestKey;
        }
    }

    public class XamConvert
    {
        /// <summary>
        /// One stateless binder shared by both deserialize methods; serialization does not use it,
        /// so the check applies only when reading.
        /// </summary>
        private static readonly XamTypeBinder _xamTypeBinder = new XamTypeBinder();

        private class XamTypeBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                // Every $type name in incoming JSON passes through here; a type that does not
                // resolve or lives outside the assembly of XamConvert, such as a framework
                // collection type, is refused with JsonSerializationException.
                if (type == null || type.GetTypeInfo().Assembly != typeof(XamConvert).GetTypeInfo().Assembly)
                {
                    throw new JsonSerializationException("Type is not permitted: " + typeName);
                }
                return type;
            }
        }

        /// <summary>
        /// Null values are left out of the output.
        /// </summary>
        public static string SerializeObject<T>(T obj)
        {
            // ScrubData is keyed on the declared T, so only T = DateTime is relabeled, while a
            // DateTime nested in a property is written as is. TypeNameHandling.Auto adds $type
            // only where the runtime type differs from the declared one, e.g. a SignalX stored in
            // a List<XamModel>.
            return JsonConvert.SerializeObject(ScrubData(obj, typeof(T)), typeof(T), new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                //So that we can type the contents of 'object' (eg. SignalX.ExtraTag) after it's been deserialized.
                TypeNameHandling = TypeNameHandling.Auto
            });
        }

        /// <summary>
        /// Same settings as the generic overload, but the type is chosen at run time, as
        /// XamarinDtoInfo does per argument.
        /// </summary>
        public static string SerializeObject(object obj, Type objType)
        {
            return JsonConvert.SerializeObject(ScrubData(obj, objType), objType, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto
            });
        }

        /// <summary>
        /// Reading goes through the binder, so JSON carrying a $type outside this assembly throws
        /// instead of creating that object; JSON without $type maps straight to T.
        /// </summary>
        public static T DeserializeObject<T>(string serializedJsonString)
        {
            return JsonConvert.DeserializeObject<T>(serializedJsonString, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto,
                Binder = _xamTypeBinder
            });
        }

        public static object DeserializeObject(string serializedJsonString, Type objType)
        {
            return JsonConvert.DeserializeObject(serializedJsonString, objType, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto,
                Binder = _xamTypeBinder
            });
        }

        /// <summary>
        /// Returns obj unchanged for every type except DateTime; the test uses the passed type, not
        /// obj's runtime type.
        /// </summary>
        public static object ScrubData(object obj, Type objType)
        {
            if (objType == typeof(DateTime))
            {
                return FormatDateTime((DateTime)obj);
            }

            return obj;
        }

        /// <summary>
        /// Returns a DateTime with the same ticks as the one passed in, marked as Kind=Utc.
        /// </summary>
        public static DateTime FormatDateTime(DateTime dateTime)
        {
            // No clock conversion happens: a local 09:00 comes back as 09:00 marked UTC, so
            // Json.NET writes it with a Z suffix rather than a local offset.
            return new DateTime(dateTime.Ticks, DateTimeKind.Utc);
        }
    }
}
