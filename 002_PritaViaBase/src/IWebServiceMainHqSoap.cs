/*
 * Three asynchronous calls, each sending a request string to a service URL and returning a string
 * result.
 */
using PritaVia.Base;
using System.Threading.Tasks;

namespace PritaVia.Base
{
    public interface IWebServiceMainHqSoap : IInjectionDevice
    {
        Task<string> PritaViaValidateLogin(string requestJSON, string serviceURL);

        Task<string> PritaViaTwoFactorAuth(string requestJSON, string serviceURL);

        Task<string> PritaViaSubmitUnhandledException(string requestJSON, string serviceURL);
    }
}
