/*
 * Implements ISignalProcessing by passing each signal request straight to SignalXsDto's
 * device-signal lookup and returning that task unchanged.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SignalProcessing : ISignalProcessing, IInjectionWeb, IInjection
	{
		#region ISignalProcessing implementation

		public Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX)
		{
			return SignalXsDto.GetSignalsForDevice_19_3_1(signalRequestX);
		}
		#endregion
	}
}
