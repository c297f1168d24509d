/*
 * Sends a serialized request through the injected web service and turns the XML reply into either
 * an exception or a typed result. Error nodes are checked first in a fixed order: input error with
 * an identifier, general xam error, system error, then a plain msg node. Only then is the body
 * decompressed or unescaped and deserialized. Each returned object graph is walked by reflection
 * so a handler, set once through SetRepairXamModelFKHandler, can repair foreign keys; with no
 * handler set the walk is skipped.
 */
using System;
using System.Threading.Tasks;
using System.Xml;
using WeldaNex.WebTypes.Shared.Xam;
using PritaVia.Base;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Reflection;
using MeldaRelWebCore;

namespace RenneRen
{
	public class ProcessXamarin
	{
		/// <summary>
		/// Static and shared by every call; it stays null until SetRepairXamModelFKHandler runs,
		/// and while it is null RepairClassRecursize changes nothing.
		/// </summary>
		private static IRepairXamModelFKs _repairXamModelFKs;

		public static void SetRepairXamModelFKHandler(IRepairXamModelFKs repairXamModelFKs)
		{
			_repairXamModelFKs=repairXamModelFKs;
		}

		public static async Task<T> ProcessOrThrowRequest<T>(string dtoString, bool isVoid = false)
		{
			// The web service is resolved from Injection on every call, and the URL is read from
			// PersistentProperties each time.
			XmlNode node = await Injection.Resolve<IWebServiceMain>().ProcessXamarinRequest(dtoString,PersistentProperties.WebServiceMainURL);
			XamInputException xamInput=null;
			Exception excep=null;
			T ret=default(T);
			// Runs when a body fails JSON deserialization; it starts ForceOnExpired without
			// awaiting it, so the caller still gets its exception or default right away.
			Action jsonExceptionAction = () =>{TaskEx.FireAndForget(async () => { await VersionCheckingManager.Inst.ForceOnExpired(); });};
			// An input error is thrown only if it has a non-empty Identifier; otherwise the same
			// text is tried again below as a XamException.
			if(node.SelectSingleNode("//xamError")!=null && TryDeserializeObject(await GetInnerText<T>(node), jsonExceptionAction, out xamInput) && !xamInput.Identifier.IsNullOrEmpty()) {
				throw xamInput;
			}
			if (node.SelectSingleNode("//xamError")!=null && TryDeserializeObject(await GetInnerText<T>(node), jsonExceptionAction, out XamException xamException))
			{
				throw new XamException(xamException.Message,xamException);
			}
			if (node.SelectSingleNode("//systemError")!=null && TryDeserializeObject(await GetInnerText<T>(node), jsonExceptionAction, out excep))
			{
				throw new Exception(excep.Message,excep);
			}
			XmlNode nodeMsg=node.SelectSingleNode("//msg");
			if(nodeMsg!=null) {
				throw new Exception(nodeMsg.InnerText);
			}
			// Because the error checks come before isVoid, void calls still throw on server
			// errors; a non-void reply that is null or fails parsing returns default, for example
			// false for bool or 0 for long.
			if (!isVoid && TryDeserializeObject(await GetInnerText<T>(node), jsonExceptionAction, out ret))
			{
				RepairClassRecursize(ret);
				return ret;
			}
			return default;
		}

		internal static async Task<string> GetInnerText<T>(XmlNode nodeOuter)
		{
			// A compressed body is recognised by an indicator in its text and decompressed; escape
			// replacement is applied only to uncompressed text.
			if(Compression.HasIndicator(nodeOuter.InnerText))
			{
				string txt = await Compression.DecompressAsync(nodeOuter.InnerText);
				return txt;
			}
			return SerializeStringEscapes.ReplaceEscapes(nodeOuter.InnerText);
		}

		private static bool TryDeserializeObject<T>(string serializedJsonString, Action onSerializationException, out T obj)
		{
			obj=default(T);
			try
			{
				obj = XamConvert.DeserializeObject<T>(serializedJsonString);
			}
			catch (JsonSerializationException)
			{
				onSerializationException();
			}
			// For a value type T the boxed default is never null, so this reports success even
			// after a failed parse.
			return obj!=null;
		}

		public static bool RepairClassRecursize(object objectCur, bool isForSignalProcessing=false)
		{
			bool isRepaired=false;
			if(_repairXamModelFKs==null || objectCur==null)
			{
				return isRepaired;//Nothing to process.
			}
			Type type=objectCur.GetType();
			if(typeof(IEnumerable).IsAssignableFrom(type))
			{
				//Depth first to avoid overriding changes made deeper in the tree due to circular references.
				foreach(object item in (IEnumerable)objectCur)
				{
					isRepaired|=RepairClassRecursize(item,isForSignalProcessing);
				}
			}
			else if(IsGenericTypeOf(type,typeof(Tuple<,>)))
			{
				isRepaired|=RepairClassRecursize(type.GetProperty("Item1").GetValue(objectCur),isForSignalProcessing);
				isRepaired|=RepairClassRecursize(type.GetProperty("Item2").GetValue(objectCur),isForSignalProcessing);
			}
			else if(IsGenericTypeOf(type,typeof(KeyValuePair<,>)))
			{
				isRepaired|=RepairClassRecursize(type.GetProperty("Key").GetValue(objectCur),isForSignalProcessing);
				isRepaired|=RepairClassRecursize(type.GetProperty("Value").GetValue(objectCur),isForSignalProcessing);
			}
			else
			{
				if(type.IsPrimitive || type.IsValueType)
				{
					return isRepaired;//Nothing to repair.  PKs are also not repaired here. 
				}
				//Not a primitive, enumerable, tuple, or object.  Must be some custom class.  Check properties further.
				//Depth first to avoid overriding changes made deeper in the tree due to circular references.
				foreach(PropertyInfo propInfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
				{
					// Properties that cannot be both read and written are skipped; public fields
					// are walked without any such filter.
					if(!propInfo.CanRead || !propInfo.CanWrite) {
						continue;
					}
					isRepaired|=RepairClassRecursize(propInfo.GetValue(objectCur),isForSignalProcessing);
				}
				foreach(FieldInfo fieldInfo in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					isRepaired|=RepairClassRecursize(fieldInfo.GetValue(objectCur),isForSignalProcessing);
				}
			}
			//Fires on all non-value-type objects; allows for more custom handling.
			isRepaired|=_repairXamModelFKs.RepairForeignKeys(objectCur,isForSignalProcessing);
			return isRepaired;
		}

		private static bool IsGenericTypeOf(Type objType,Type genericType)
		{
			// IsAssignableFrom between open definitions holds only when they are the same
			// definition, so Tuple<long,X> matches Tuple<,> but a three-item tuple does not.
			return objType.IsGenericType && objType.GetGenericTypeDefinition().IsAssignableFrom(genericType);
		}
	}
}
