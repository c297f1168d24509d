/*
 * Gets a code scan from the platform scanner resolved through Injection. It races the scanner's
 * own task against a callback that can deliver an unlock code first, and whichever finishes first
 * supplies the result.
 */
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared {
  public class CodeScanner:IOdCodeScanner {
    public async Task<ZXing.Result> GetScanResult(RenneRen.eActionType targetActionType = RenneRen.eActionType.Unspecified) {
      TaskCompletionSource<ZXing.Result> tcs = new TaskCompletionSource<ZXing.Result>();
      Task<ZXing.Result> taskQR = PritaVia.Base.Injection.Resolve<PritaVia.Base.ICodeScanner>().GetMobileCodeScanResult(
        unlockCode => { tcs.SetResult(new ZXing.Result(unlockCode,null,null,ZXing.BarcodeFormat.QR_CODE)); });

      Task<ZXing.Result> taskCompelted = await Task.WhenAny(taskQR,tcs.Task);
      if (taskCompelted == taskQR) {
        // The scanner task won, so the pending completion source is cancelled. Reading Result on
        // the finished winner does not block, but it rethrows the winner's fault if it failed.
        tcs.SetCanceled();
      }
      return taskCompelted.Result;
    }

  }
}
