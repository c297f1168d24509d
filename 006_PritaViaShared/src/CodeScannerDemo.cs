/*
 * Demo scanner that scans like CodeScanner for every action type except MWAppointments_Fragment.
 * For that type it returns a fixed QR_CODE Result at once, without calling ICodeScanner.
 */
using System.Threading.Tasks;
using RenneRen;
using PritaVia.Base;
using ZXing;

namespace PritaVia.Shared {
    public class CodeScannerDemo : IOdCodeScanner {
        public async Task<Result> GetScanResult(eActionType targetActionType = eActionType.BlockAction) {
            // The default branch is written first, but C# switch matching ignores case order.
            // MWAppointments_Fragment still reaches its own case.
            switch (targetActionType) {
                default:
                    var tcs = new TaskCompletionSource<Result>();
                    Task<Result> taskQR = Injection.Resolve<ICodeScanner>().GetMobileCodeScanResult(unlockCode => {
                        tcs.SetResult(new Result(unlockCode, null, null, BarcodeFormat.QR_CODE));
                    });

                    var task = await Task.WhenAny(taskQR, tcs.Task);
                    if (task == taskQR) {
                        tcs.SetCanceled();
                    }
                    return task.Result;
                case eActionType.MWAppointments_Fragment:
                    return new Result("123456", null, null, BarcodeFormat.QR_CODE);
            }

        }
    }
}
