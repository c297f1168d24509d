/*
 * Awaits a QR scan by racing the platform ICodeScanner's returned task against a
 * TaskCompletionSource. The scanner's callback fills that source with the scanned text as a
 * QR_CODE Result, and whichever task finishes first supplies the result.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using ZXing;
using Xamarin.Essentials;

namespace PritaVia.Shared {

    public class CodeScanner : IOdCodeScanner {
        public async Task<Result> GetScanResult(eActionType targetActionType = eActionType.BlockAction) {
            var tcs = new TaskCompletionSource<Result>();
            Task<Result> taskQR = Injection.Resolve<ICodeScanner>().GetMobileCodeScanResult(delegate (string unlockCode) {
                tcs.SetResult(new Result(unlockCode, null, null, BarcodeFormat.QR_CODE));
            });

            Task<Result> task = await Task.WhenAny(taskQR, tcs.Task);
            // When the scanner's own task wins, the pending source is cancelled. task.Result
            // rethrows if the winning task faulted.
            if (task == taskQR) {
                //this completes the second task called TaskCompleteSource
                tcs.SetCanceled();
            }
            return task.Result;
        }

    }

}
