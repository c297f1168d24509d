/*
 * Takes a request string and a service URL and asynchronously yields an XmlNode.
 */
using PritaVia.Base;
using System.Threading.Tasks;
using System.Xml;

namespace PritaVia.Base
{
    public interface IWebServiceMain : IInjectionDevice
    {
        Task<XmlNode> ProcessXamarinRequest(string dtoString, string serviceURL);
    }
}
