using Newtonsoft.Json;
using PritaVia.Base;
using MeldaRelWebCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;

namespace RenneRen
{
	/// <summary>
	/// Sends a request to the web service and turns the XML reply into either a thrown exception or
	/// a decoded, link-repaired model.
	/// </summary>
	public class ProcessXamarin
	{
		private static IRepairXamModelFKs _repairXamModelFKs;

		public static void SetRepairXamModelFKHandler(IRepairXamModelFKs repairXamModelFKs)
		{
			_repairXamModelFKs = repairXamModelFKs;
		}

		public static async Task<T> ProcessOrThrowRequest<T>(string dtoString,bool isVoid = false)
		{
			//Take whatever the response was and try to deserialize it into T.
			
			XmlNode node = await PritaVia.Base.Injection.Resolve<IWebServiceMain>().ProcessXamarinRequest(dtoString, PersistentProperties.WebServiceMainURL);


			Action jsonExceptionAction=() =>
			{
				// A failed deserialization triggers a background version check, so mixed client
				// and server versions surface as an expiry instead of a silent null.
				TaskEx.FireAndForget(async () => await VersionCheckingManager.Inst.ForceOnExpired());
			};

			//check For special kind of exception that may have a specific identifier
			XmlNode xamError = node.SelectSingleNode("//xamError");
			// An input error is rethrown as-is only when it carries an identifier; without one it
			// falls through to the generic XamException check below.
			if(xamError != null && TryDeserializeObject<XamInputException>(await unpack<T>(node),jsonExceptionAction, out XamInputException xamInput) && !xamInput.Identifier.IsNullOrEmpty())
			{
				throw xamInput;
			}

			//Check for normal exception type
			if (xamError != null && TryDeserializeObject<XamException>(await unpack<T>(node),jsonExceptionAction, out XamException xamEx))
			{
				throw new XamException(xamEx.Message, xamEx, EServiceLogEnumX.eServiceAction.XamarinInvoicePay);
			}
			
			//Check for system exception
			if (node.SelectSingleNode("//systemError") != null && TryDeserializeObject<Exception>(await unpack<T>(node),jsonExceptionAction, out Exception systemEx))
			{
				throw new Exception(systemEx.Message, systemEx);
			}

			// A msg node marks a reply from an uploaded attachment, and its text becomes the
			// exception message.
			if (node.SelectSingleNode("//msg") is XmlNode msgNode) //we are processing an attachment that was just uploaded via html.
			{
				throw new Exception(msgNode.InnerText);
			}

			// Void calls skip decoding. A reply that decodes to null returns default(T) without
			// repair.
			if (!isVoid && TryDeserializeObject<T>(await unpack<T>(node), jsonExceptionAction, out T ret))
			{
				RepairClassRecursize(ret);
				return ret;
			}

			return default(T);
		}

		private static bool TryDeserializeObject<T>(string serializedJsonString,Action onSerializationException, out T obj)
		{
			obj = default(T);
			try
			{
				obj = XamConvert.DeserializeObject<T>(serializedJsonString);
			}
			catch (JsonSerializationException)
			{
				//Deserializing an older version should 418 on the main RenbeTix
				//But if they are mixed versions it can crash mysteriously and in a hard to track down way.
				onSerializationException();
			}
			// False when deserialization threw or the JSON decoded to null, so callers cannot tell
			// these two cases apart.
			return (obj != null);
		}

		///<summary>Gets called after a fillcache returns from server. Will convert the data from a base object into an XamModel.
		///Also will convert any base object arrays into IList or base object public properties into classes with PritaVia equivalent.</summary>
		public static bool RepairClassRecursize(object objectCur, bool isForSignalProcessing = false)
		{
			bool retVal = false;
			// Until a handler is set, no repair happens at all and the call returns false.
			if (_repairXamModelFKs == null || objectCur == null)
			{
				return retVal;
			}
			Type typeOfObject = objectCur.GetType();
			// Strings are IEnumerable, so they recurse per char and each char stops at the
			// value-type check.
			if (typeof(IEnumerable).IsAssignableFrom(typeOfObject))
			{
				foreach (object objectInner in (IEnumerable)objectCur)
				{
					retVal |= RepairClassRecursize(objectInner, isForSignalProcessing);
				}
			}
			else if (IsGenericTypeOf(typeOfObject, typeof(Tuple<,>)))
			{
				retVal |= RepairClassRecursize(typeOfObject.GetProperty("Item1").GetValue(objectCur), isForSignalProcessing);
				retVal |= RepairClassRecursize(typeOfObject.GetProperty("Item2").GetValue(objectCur), isForSignalProcessing);
			}
			else if (IsGenericTypeOf(typeOfObject, typeof(KeyValuePair<,>)))
			{
				retVal |= RepairClassRecursize(typeOfObject.GetProperty("Key").GetValue(objectCur), isForSignalProcessing);
				retVal |= RepairClassRecursize(typeOfObject.GetProperty("Value").GetValue(objectCur), isForSignalProcessing);
			}
			else
			{
				// Value types are skipped, including any model fields held inside structs.
				if (typeOfObject.IsPrimitive || typeOfObject.IsValueType)
				{
					return retVal;
				}
				PropertyInfo[] propertyInfos = typeOfObject.GetProperties(BindingFlags.Public | BindingFlags.Instance);
				foreach (PropertyInfo propertyInfo in propertyInfos)
				{
					// Read-only and write-only properties are not walked. Public fields are always
					// walked.
					if (propertyInfo.CanRead && propertyInfo.CanWrite)
					{
						retVal |= RepairClassRecursize(propertyInfo.GetValue(objectCur), isForSignalProcessing);
					}
				}
				FieldInfo[] fieldInfos = typeOfObject.GetFields(BindingFlags.Public | BindingFlags.Instance);
				foreach (FieldInfo fieldInfo in fieldInfos)
				{
					retVal |= RepairClassRecursize(fieldInfo.GetValue(objectCur), isForSignalProcessing);
				}
			}

			// Children are repaired before their parent, so a parent sees already repaired
			// members. The result is true if any node reported a repair.
			retVal |=_repairXamModelFKs.RepairForeignKeys(objectCur, isForSignalProcessing);
			return retVal;
		}
		

		private static bool IsGenericTypeOf(Type objType, Type genericType)
		{
			// Matches only the exact open generic type given, so Tuple with three items is not
			// recursed.
			return objType.IsGenericType && objType.GetGenericTypeDefinition().IsAssignableFrom(genericType);
		}

		internal static async Task<string> unpack<T>(XmlNode nodeOuter)
		{
			// A compressed payload is decompressed as-is. Escape replacement applies only to
			// uncompressed text.
			if (Compression.HasIndicator(nodeOuter.InnerText))
			{
				return await Compression.DecompressAsync(nodeOuter.InnerText);
			}
			return SerializeStringEscapes.ReplaceEscapes(nodeOuter.InnerText);
		}
	}
}
