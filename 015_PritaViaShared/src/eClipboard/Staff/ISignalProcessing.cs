using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	/// <summary>
	/// Signals come back inside a MobileCacheResultX, the same type the cache calls return.
	/// </summary>
	public interface ISignalProcessing:IInjectionWeb {
		/// <summary>
		/// Rerieves a list of MobileAppDeviceSignal.
		/// </summary>
		/// <param name="signalRequestX">The request for the signals.</param>
		Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX);
	}
}
