/*
 * Fetches signals for a request, returned as a mobile cache result.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface ISignalProcessing : IInjectionWeb
	{
		Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX);
	}
}
