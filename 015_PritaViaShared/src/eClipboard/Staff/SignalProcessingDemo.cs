/*
 * Answers every signal request with a new, empty MobileCacheResultX and ignores the request, so no
 * signal data ever arrives.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SignalProcessingDemo : ISignalProcessing, IInjectionWeb
	{
		public async Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX) {
			return await Task.FromResult(new MobileCacheResultX());
		}
	}
}
