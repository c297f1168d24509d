/*
 * Answers every signal request with a new, empty MobileCacheResultX and ignores the request; the
 * async method has no await, so it completes synchronously.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SignalProcessingDemo : ISignalProcessing, IInjectionWeb, IInjection
	{
		#region ISignalProcessing implementation

		public async Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX)
		{
			return new MobileCacheResultX();
		}
		#endregion
	}
}
