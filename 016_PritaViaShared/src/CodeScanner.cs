using System.Threading.Tasks;
using ZXing;
using PritaVia.Base;

namespace PritaVia.Shared {
	public class CodeScanner : IOdCodeScanner, IInjectionWeb {
		/// <summary>Open QR scanner page for input from the user.</summary>
		public async Task<Result> GetScanResult(RenneRen.eActionType targetActionType = RenneRen.eActionType.None)
		{
			//Result for service action and result for scanning code, whicheever comes back first.
			TaskCompletionSource<Result> tcs = new TaskCompletionSource<Result>();
			//Get Code scanner to open and wait for scan from additional device
			Task<Result> taskQR = Injection.Resolve<ICodeScanner>().GetMobileCodeScanResult(unlockCode => {
        		// The unlock callback completes the shared task; a second callback would make
        		// SetResult throw.
        		tcs.SetResult(new Result(unlockCode,null,null,BarcodeFormat.QR_CODE));
			});
			//Condition to get code scanner to close. Condition is satisfied no matter if scann timed out or scanned successfully
			Task<Result> completed = await Task.WhenAny(taskQR,tcs.Task); 
			// If the scanner task ends first, the pending callback task is cancelled.
			if(completed==taskQR) {//close out task if it gets to start.
        		tcs.SetCanceled();
			}
			// A faulted scanner task throws here.
			return completed.Result;
		}
	}
}
