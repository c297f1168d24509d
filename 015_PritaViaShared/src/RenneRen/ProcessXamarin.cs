/*
 * Sends a serialized request to the main web service and turns the returned XML into either a
 * thrown exception or a deserialized result. It then walks that result with reflection so that a
 * registered handler can repair foreign keys on each object. Error checks run in a fixed order:
 * xamError, then systemError, then msg, and only after those the payload. The handler is static
 * shared state, and until SetRepairXamModelFKHandler is called the repair walk does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using PritaVia.Base;
using ZenveLinalWebCore;

namespace RenneRen {
	public class ProcessXamarin {
		/// <summary>
		/// Shared by every caller; while it is null, RepairClassRecursize returns false at once.
		/// </summary>
		private static IRepairXamModelFKs _repairXamModelFKs;

		public static void SetRepairXamModelFKHandler(IRepairXamModelFKs repairXamModelFKs) {
			_repairXamModelFKs = repairXamModelFKs;
		}

#region Response: Main Request Handling
		public static async Task<T> ProcessOrThrowRequest<T>(string dtoString, bool isVoid = false) {
			XamException xam;
			Exception excep;
			T ret = default(T);
			XmlNode node = await Injection.Resolve<IWebServiceMain>().ProcessXamarinRequest(dtoString, PersistentProperties.WebServiceMainURL);
			Action jsonExceptionAction = () => {
				// Runs only when JSON deserialization fails, and it is not awaited, so the request
				// carries on.
				TaskEx.FireAndForget(async () => await VersionCheckingManager.Inst.ForceOnExpired());
			};
			// The whole response text is deserialized, not just the xamError element; if that
			// fails or yields null, control falls through to the next checks instead of throwing.
			if(node.SelectSingleNode("//xamError") != null && TryDeserializeObject(await GetSerializedJsonStringFromXmlNode<T>(node), jsonExceptionAction, out xam)) {
				throw new XamException(xam.Message, xam);
			}
			if(node.SelectSingleNode("//systemError") != null && TryDeserializeObject(await GetSerializedJsonStringFromXmlNode<T>(node), jsonExceptionAction, out excep)) {
				throw new Exception(excep.Message, excep);
			}
			XmlNode msgNode = node.SelectSingleNode("//msg");
			if(msgNode != null) {
				throw new Exception(msgNode.InnerText);
			}
			// When isVoid is set or the payload deserializes to null, default(T) is returned below
			// and the repair walk is skipped.
			if(!isVoid && TryDeserializeObject(await GetSerializedJsonStringFromXmlNode<T>(node), jsonExceptionAction, out ret)) {
				RepairClassRecursize(ret);
				return ret;
			}
			return default(T); //Void
		}

		internal static async Task<string> GetSerializedJsonStringFromXmlNode<T>(XmlNode nodeOuter) {
			// Plain text has its escapes replaced, while compressed text is only decompressed.
			if (!Compression.HasIndicator(nodeOuter.InnerText)) {
				//If no compression indicator, there is nothing to decompress.
				return ZenveLinalWebCore.SerializeStringEscapes.ReplaceEscapes(nodeOuter.InnerText); 
			}
			return await Compression.DecompressAsync(nodeOuter.InnerText);
		}

		/// <summary>
		/// Returns true only for a non-null result. A JsonSerializationException calls the callback
		/// and returns false, and any other exception reaches the caller.
		/// </summary>
		private static bool TryDeserializeObject<T>(string serializedJsonString, Action onSerializationException, out T obj) {
			obj = default(T);
			try {
				obj = XamConvert.DeserializeObject<T>(serializedJsonString);
			}
			catch(Newtonsoft.Json.JsonSerializationException) {
				onSerializationException();
			}
			return obj!=null;
		}
		#endregion

		#region Recursively Repair FKs

		/// <summary>
		/// Depth first, so children are repaired before the handler sees their parent. The result
		/// is true if any call reported a change. Value types stop early and never reach the
		/// handler, except KeyValuePair, which is matched before that check.
		/// </summary>
		public static bool RepairClassRecursize(object objectCur, bool isForSignalProcessing = false) {
			bool hasChanges = false;
			if(_repairXamModelFKs == null || objectCur == null) {
				return hasChanges;
			}
			Type type = objectCur.GetType();
			if(typeof(IEnumerable).IsAssignableFrom(type)) {
				foreach(object objectSub in ((IEnumerable)objectCur)) {
					hasChanges |= RepairClassRecursize(objectSub, isForSignalProcessing);
				};
			}
			else if(IsGenericTypeOf(type, typeof(Tuple<,>))) {
				hasChanges |= RepairClassRecursize(type.GetProperty("Item1").GetValue(objectCur), isForSignalProcessing);
				hasChanges |= RepairClassRecursize(type.GetProperty("Item2").GetValue(objectCur), isForSignalProcessing);
			}
			else if(IsGenericTypeOf(type, typeof(KeyValuePair<,>))) {
				hasChanges |= RepairClassRecursize(type.GetProperty("Key").GetValue(objectCur), isForSignalProcessing);
				hasChanges |= RepairClassRecursize(type.GetProperty("Value").GetValue(objectCur), isForSignalProcessing);
			}
			else {
				if(type.IsPrimitive || type.IsValueType) { //largely a speed optimization
					return hasChanges;
				}
				PropertyInfo[] propertiesX = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
				for(int i = 0; i < propertiesX.Length; i++) {
					PropertyInfo property = propertiesX[i];
					// Only read-write properties are followed, but every public instance field is
					// followed.
					if(property.CanRead && property.CanWrite) {
						hasChanges |= RepairClassRecursize(property.GetValue(objectCur), isForSignalProcessing);
					}
				}
				FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
				for(int i = 0; i < fields.Length; i++) {
					FieldInfo info = fields[i];
					hasChanges |= RepairClassRecursize(info.GetValue(objectCur), isForSignalProcessing);
				}
			}
			hasChanges |= _repairXamModelFKs.RepairForeignKeys(objectCur, isForSignalProcessing);
			return hasChanges;
		}

		/// <summary>
		/// Compares open generic definitions: Tuple&lt;int,string&gt; gives Tuple&lt;,&gt; and
		/// matches, while a non-generic type fails at once.
		/// </summary>
		private static bool IsGenericTypeOf(Type objType, Type genericType) {
			return objType.IsGenericType && objType.GetGenericTypeDefinition().IsAssignableFrom(genericType);
		}
		#endregion
	}
}
