/*
 * Demo signal source that ignores the request and returns a new, empty MobileCacheResultX.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.MobileWeb {
    public class SignalProcessingDemo : ISignalProcessing, IInjectionWeb {

		public async Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX) {
			return new MobileCacheResultX();
		}
    }
}
