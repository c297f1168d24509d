using PritaVia.Base;
using MeldaRelWebCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;

namespace RenneRen
{
    /// <summary>
    /// Sends serialized requests and turns error nodes in the reply into exceptions.
    /// </summary>
    public class ProcessXamarin
    {
        private static IRepairXamModelFKs _repairXamModelFKs;
        /// <summary>
        /// While no handler is set, RepairClassRecursize returns straight away and replies are
        /// never repaired.
        /// </summary>
        public static void SetRepairXamModelFKHandler(IRepairXamModelFKs repairXamModelFKs) => _repairXamModelFKs = repairXamModelFKs;

        /// <summary>
        /// Checks error nodes in a fixed order: xamError, then systemError, then msg. The first one
        /// found wins, and it is checked ahead of any normal result.
        /// </summary>
        public static async Task<T> ProcessOrThrowRequest<T>(string dtoString,bool isVoid=false)
        {
            XmlNode nodeOuter=await Injection.Resolve<IWebServiceMain>().ProcessXamarinRequest(dtoString, PersistentProperties.WebServiceMainURL);
            XmlNode nodeXamWeb=nodeOuter.SelectSingleNode("//xamError");
            if(nodeXamWeb!=null) {
                XamException x=XamConvert.DeserializeObject<XamException>(await GetResponseTextAsync(nodeOuter));
                // Wraps the server exception as the inner exception so the server detail is kept
                // with the message.
                throw new XamException(x.Message,x);
            }
            XmlNode nodeError=nodeOuter.SelectSingleNode("//systemError");
            if(nodeError!=null){
                Exception x=XamConvert.DeserializeObject<Exception>(await GetResponseTextAsync(nodeOuter));
                throw new Exception(x.Message,x);
            }
            XmlNode nodeMsg=nodeOuter.SelectSingleNode("//msg");
            if(nodeMsg!=null){
                throw new Exception(nodeMsg.InnerText);
            }
            if (!isVoid)
            {
                // The whole response text is deserialized, using the same decompression path as
                // the errors.
                T returnVal = XamConvert.DeserializeObject<T>(await GetResponseTextAsync(nodeOuter));
                // Repair runs after deserializing so that references between models are linked
                // before the caller sees the value.
                RepairClassRecursize(returnVal);
                return returnVal;
            }
            // Void calls return default(T), for example false, 0 or null.
            return default(T);
        }


        ///<summary>Recusivly searches through object properties and fields.
        ///When it hits a type that inherits from XamModel,it calls the RepairForeignKeys method,where the child validates its references.
        ///Returns true if any of its child classes needs references to be repaired otherwise returns false.
        ///To speed things up when isForSignalProcessing is true it won't execute function RepairForeignKeys when the class is of
        ///type SignalX or has a back reference to a SignalX as we don't relink that.
        ///</summary>
        public static bool RepairClassRecursize(object objectCur,bool isForSignalProcessing=false)
        {
            bool doNeedsFKRelink=false;
            // Null values and a missing handler both end the walk with false.
            if(_repairXamModelFKs==null || objectCur==null) return doNeedsFKRelink;
            Type curType=objectCur.GetType();
            // Collections are checked first, which includes strings. A string is walked char by
            // char, and each char returns early as a value type.
            if(typeof(IEnumerable).IsAssignableFrom(curType))
            {
                foreach(object objIndiv in (IEnumerable)objectCur)
                {
                    doNeedsFKRelink|=RepairClassRecursize(objIndiv,isForSignalProcessing);
                }
            }
            else if(IsGenericTypeOf(curType,typeof(Tuple<,>)))
            {
                doNeedsFKRelink|=RepairClassRecursize(curType.GetProperty("Item1").GetValue(objectCur),isForSignalProcessing);
                doNeedsFKRelink|=RepairClassRecursize(curType.GetProperty("Item2").GetValue(objectCur),isForSignalProcessing);
            }
            else if(IsGenericTypeOf(curType,typeof(KeyValuePair<,>)))
            {
                doNeedsFKRelink|=RepairClassRecursize(curType.GetProperty("Key").GetValue(objectCur),isForSignalProcessing);
                doNeedsFKRelink|=RepairClassRecursize(curType.GetProperty("Value").GetValue(objectCur),isForSignalProcessing);
            }
            else
            {
                //We don't want to try to search primitive types and valuetypes
                if(curType.IsPrimitive || curType.IsValueType) return doNeedsFKRelink;
                // Only public instance members are walked, and only properties that can be both
                // read and written. A cycle between objects would recurse without end.
                PropertyInfo[] props=curType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach(PropertyInfo propCur in props)
                {
                    if(!propCur.CanRead || !propCur.CanWrite) continue;
                    doNeedsFKRelink|=RepairClassRecursize(propCur.GetValue(objectCur),isForSignalProcessing);
                }
                FieldInfo[] fields=curType.GetFields(BindingFlags.Public | BindingFlags.Instance);
                foreach(FieldInfo fieldCur in fields)
                {
                    doNeedsFKRelink|=RepairClassRecursize(fieldCur.GetValue(objectCur),isForSignalProcessing);
                }
            }
            // Runs on every object reached, including collections, after its children, so children
            // are repaired first.
            doNeedsFKRelink|=_repairXamModelFKs.RepairForeignKeys(objectCur, isForSignalProcessing);
            return doNeedsFKRelink;
        }

        private static bool IsGenericTypeOf(Type objType,Type genericType)
        {
            // Compares generic definitions only, so Tuple<int,string> matches Tuple<,> whatever
            // its type arguments.
            return objType.IsGenericType && objType.GetGenericTypeDefinition().IsAssignableFrom(genericType);
        }

        ///<summary>Returns the inner text of the node, decompressed when it carries the compression indicator, otherwise with its escapes replaced.</summary>
        internal static async Task<string> GetResponseTextAsync(XmlNode nodeOuter)
        {
            // Compressed replies are recognised by an indicator in the text itself, and they skip
            // the escape replacement.
            if(Compression.HasIndicator(nodeOuter.InnerText))
            {
                return await Compression.DecompressAsync(nodeOuter.InnerText);
            }
            return SerializeStringEscapes.ReplaceEscapes(nodeOuter.InnerText);
        }
    }

    ///<summary>This class is in the shared section because we use it in the shared section of the code, but we override it in both iOS and Forms</summary>
    public interface IRepairXamModelFKs
    {
        bool RepairForeignKeys(object objectCur, bool isForSignalProcessing = false);
    }
}
