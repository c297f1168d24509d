/*
 * Injectable contract that sends a signal request and asynchronously returns a mobile cache
 * result.
 */
using RenneRen;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
	public interface ISignalProcessing : IInjectionWeb
	{
		Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX);
	}
}
