/*
 * Forwards each signal request unchanged to SignalXsDto's device signal lookup and returns its
 * task.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SignalProcessing : ISignalProcessing, IInjectionWeb
	{
		public Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX) {
			return SignalXsDto.GetSignalsForDevice_19_3_1(signalRequestX);
		}
	}
}
