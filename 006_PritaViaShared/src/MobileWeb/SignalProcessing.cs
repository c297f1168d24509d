/*
 * Live signal source that hands each device signal request straight to the server DTO call.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.MobileWeb {
    public class SignalProcessing : ISignalProcessing, IInjectionWeb {
        public Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX) {
	        return SignalXsDto.GetSignalsForDevice_19_3_1(signalRequestX);
		}
	}
}
