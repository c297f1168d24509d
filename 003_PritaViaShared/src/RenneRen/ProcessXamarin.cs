using System.Threading.Tasks;
using System;
using System.Xml;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class ProcessXamarin
    {
        /// <summary>
        /// While null, RepairClassRecursize does nothing and returns false.
        /// </summary>
        private static IRepairXamModelFKs _repairXamModelFKs;
        ///<summary>Sets the handler used to repair foreign keys on deserialized objects.</summary>
        public static void SetRepairXamModelFKHandler(IRepairXamModelFKs repairXamModelFKs)
        {
            _repairXamModelFKs=repairXamModelFKs;
        }

        ///<Summary>Sends the request to the web service and returns the deserialized result.
        ///Errors returned by the web service are deserialized and rethrown here.</Summary>
        public async static Task<T> ProcessOrThrowRequest<T>(string dtoString,bool doIgnoreResult=false)
        {
            XmlNode xmlResult=await Injection.Resolve<IWebServiceMain>().ProcessXamarinRequest(dtoString, PersistentProperties.WebServiceMainURL);
            //This is the generic way to deserialize every SerializationException for every DTO response that could be returned.
            Action jsonExceptionAction=() => {
                //Check version to determine if version is a reason for failure.
                TaskEx.FireAndForget(async () => await VersionCheckingManager.Inst.ForceOnExpired());
            };
            XamInputException xamInputException;
            XmlNode xamError=xmlResult.SelectSingleNode("//xamError");
            // An input error is thrown only when it carries an identifier; otherwise the same text
            // is tried again as a general error.
            if(xamError!=null && TryDeserializeObject<XamInputException>(await GetInnerTextNoSpecialCharacters(xmlResult),jsonExceptionAction,out xamInputException)) {
                if(!xamInputException.Identifier.IsNullOrEmpty()) {
                    throw xamInputException;
                }
            }
            XamException xamException;
            if(xamError!=null && TryDeserializeObject<XamException>(await GetInnerTextNoSpecialCharacters(xmlResult),jsonExceptionAction,out xamException)) {
                // Wrapped in a new XamException so the throw is tagged with this service action.
                throw new XamException(xamException.Message,xamException,EServiceLogEnumX.eServiceAction.RpcXamMessage,0,0);
            }
            Exception exception;
            XmlNode systemError=xmlResult.SelectSingleNode("//systemError");
            // System errors are rethrown as a plain Exception holding the deserialized one as
            // inner exception.
            if(systemError!=null && TryDeserializeObject<Exception>(await GetInnerTextNoSpecialCharacters(xmlResult),jsonExceptionAction,out exception)) {
                throw new Exception(exception.Message,exception);
            }
            XmlNode errorNode=xmlResult.SelectSingleNode("//msg");
            if(errorNode!=null) {
                // A msg node is thrown as its raw text, without deserializing.
                throw new Exception(errorNode.InnerText);
            }
            //Must handle void / null explicitely, due to a FormatException from trying deserialize null
            if(!doIgnoreResult) {
                T t;
                // A null or unreadable result falls through and returns default(T), with no
                // exception.
                if(TryDeserializeObject<T>(await GetInnerTextNoSpecialCharacters(xmlResult),jsonExceptionAction,out t)) {
                    // Keys are repaired before the result reaches the caller.
                    RepairClassRecursize(t);
                    return t;
                }
            }
            return default(T);
        }

        private static bool TryDeserializeObject<T>(string serializedJsonString,Action onSerializationException,out T obj) {
            obj=default(T);
            try {
                obj=XamConvert.DeserializeObject<T>(serializedJsonString);
            }
            catch(JsonSerializationException) {
                // Only JsonSerializationException is caught; other deserialize errors propagate to
                // the caller.
                onSerializationException();
            }
            // Success means a non-null value, so a valid JSON null counts as failure.
            return obj!=null;
        }

        ///<summary>Recursively repairs the foreign keys of a deserialized object and of all its public readable and writable properties and public fields.</summary>
        public static bool RepairClassRecursize(object objectCur,bool isForSignalProcessing=false)
        {
            bool retval=false;
            //A view that a view model holds (a settings page's content) is no model, and its parent and children refer to each other.
            if(_repairXamModelFKs==null || objectCur==null || objectCur is Xamarin.Forms.Element) {
                return retval;
            }
            Type objType=objectCur.GetType();
            // Strings are enumerable too, so each char is visited and stops at the value type
            // check.
            if(typeof(System.Collections.IEnumerable).IsAssignableFrom(objType)) {
                foreach(object obj in (System.Collections.IEnumerable)objectCur) {
                    retval|=RepairClassRecursize(obj,isForSignalProcessing);
                }
            }
            else if(IsGenericTypeOf(objType,typeof(Tuple<,>))) {
                retval|=RepairClassRecursize(objType.GetProperty("Item1").GetValue(objectCur),isForSignalProcessing);
                retval|=RepairClassRecursize(objType.GetProperty("Item2").GetValue(objectCur),isForSignalProcessing);
            }
            else if(IsGenericTypeOf(objType,typeof(KeyValuePair<,>))) {
                retval|=RepairClassRecursize(objType.GetProperty("Key").GetValue(objectCur),isForSignalProcessing);
                retval|=RepairClassRecursize(objType.GetProperty("Value").GetValue(objectCur),isForSignalProcessing);
            }
            else {
                // Value types other than Tuple and KeyValuePair are not walked and not passed to
                // the handler.
                if(objType.IsPrimitive || objType.IsValueType) {
                    return retval;
                }
                System.Reflection.PropertyInfo[] props=objType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                foreach(System.Reflection.PropertyInfo propertyInfo in props) {
                    // Write-only and read-only properties are skipped.
                    if(!propertyInfo.CanRead || !propertyInfo.CanWrite) {
                        continue;
                    }
                    retval|=RepairClassRecursize(propertyInfo.GetValue(objectCur),isForSignalProcessing);
                }
                System.Reflection.FieldInfo[] fields=objType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                foreach(System.Reflection.FieldInfo fieldInfo in fields) {
                    retval|=RepairClassRecursize(fieldInfo.GetValue(objectCur),isForSignalProcessing);
                }
            }
            // The handler runs after all children, so nested objects are repaired before their
            // parent.
            retval|=_repairXamModelFKs.RepairForeignKeys(objectCur,isForSignalProcessing);
            return retval;
        }

        private static bool IsGenericTypeOf(Type objType,Type genericType) {
            // Matches only the exact generic definition, such as any Tuple with two arguments.
            return objType.IsGenericType && objType.GetGenericTypeDefinition().IsAssignableFrom(genericType);
        }

        /// <summary>
        /// Returns the inner text of the node, decompressed if it is compressed, otherwise with serialized escapes replaced.
        /// </summary>
        internal static async Task<string> GetInnerTextNoSpecialCharacters(XmlNode nodeOuter) {
            // Compressed replies are decompressed without escape replacement.
            if(Compression.HasIndicator(nodeOuter.InnerText)) {
                return await Compression.DecompressAsync(nodeOuter.InnerText);
            }
            return MeldaRelWebCore.SerializeStringEscapes.ReplaceEscapes(nodeOuter.InnerText);
        }
    }
}
