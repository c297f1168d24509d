/*
 * Sends a serialized request to the web service and turns the XML reply into a result or an
 * exception.
 */
using ZenveLinalWebCore;
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen {
	public class ProcessXamarin {
		public static async Task<T> ProcessOrThrowRequest<T>(string dtoString,bool isVoid=false) {
			System.Xml.XmlNode node;
			node = await Injection.Resolve<IWebServiceMain>().ProcessXamarinRequest(dtoString,PersistentProperties.WebServiceMainURL);
			// Error markers are checked in this order: xamError, then systemError, then msg. The
			// first one found decides which exception is thrown.
			if(node.SelectSingleNode("//xamError")!=null) {
				throw XamConvert.DeserializeObject<XamException>(SerializeStringEscapes.ReplaceEscapes(node.InnerText));
			}
			if(node.SelectSingleNode("//systemError")!=null) {
				throw XamConvert.DeserializeObject<Exception>(SerializeStringEscapes.ReplaceEscapes(node.InnerText));
			}
			if(node.SelectSingleNode("//msg")!=null) {
				throw new Exception(node.SelectSingleNode("//msg").InnerText);
			}
			// With isVoid set, the caller gets default(T), such as null for string, and the body
			// is not read.
			return isVoid?default(T):XamConvert.DeserializeObject<T>(SerializeStringEscapes.ReplaceEscapes(node.InnerText));
		}
	}
}
