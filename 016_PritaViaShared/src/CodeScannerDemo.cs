using System.Threading.Tasks;
using ZXing;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	public class CodeScannerDemo : IOdCodeScanner, IInjectionWeb {
		/// <summary>Open QR scanner page for input from the user.</summary>
		public async Task<Result> GetScanResult(eActionType targetActionType = eActionType.None)
		{
			// These two action types return a fixed code without opening the scanner; all others
			// scan as in the real service.
			switch(targetActionType) {
				case eActionType.CancelWaitTimer:
					return new Result("123456",null,null,BarcodeFormat.QR_CODE);
				case eActionType.ClearSignalsFilter:
					return new Result("123456",null,null,BarcodeFormat.QR_CODE);
			}
			//Result for service action and result for scanning code, whicheever comes back first.
			TaskCompletionSource<Result> tcs = new TaskCompletionSource<Result>();
			//Get Code scanner to open and wait for scan from additional device
			Task<Result> taskQR = Injection.Resolve<ICodeScanner>().GetMobileCodeScanResult(unlockCode => {
        		// A second callback would make SetResult throw because the task is already
        		// completed.
        		tcs.SetResult(new Result(unlockCode,null,null,BarcodeFormat.QR_CODE));
			});
			//Condition to get code scanner to close. Condition is satisfied no matter if scann timed out or scanned successfully
			Task<Result> completed = await Task.WhenAny(taskQR,tcs.Task); 
			// If the scanner task ends first, the callback task is cancelled and no second result
			// is set.
			if(completed==taskQR) {//close out task if it gets to start.
        		tcs.SetCanceled();
			}
			return completed.Result;
		}
	}
}
