/*
 * Two interchangeable ISignalProcessing implementations: one forwards the signal request to the
 * server call, and the demo one returns an empty result without contacting anything.
 */
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SignalProcessing : ISignalProcessing, IInjectionWeb, IInjection {
		public Task<RenneRen.MobileCacheResultX> GetSignals(RenneRen.SignalRequestX signalRequestX) => RenneRen.SignalXsDto.GetSignalsForDevice_19_3_1(signalRequestX);
	}

	public class SignalProcessingDemo : ISignalProcessing, IInjectionWeb, IInjection {
		public async Task<RenneRen.MobileCacheResultX> GetSignals(RenneRen.SignalRequestX signalRequestX) => new RenneRen.MobileCacheResultX();
	}
}
