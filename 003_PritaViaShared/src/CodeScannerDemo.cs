/*
 * Supplies scan results in demo mode. For Gfale_InsCard and Gfale_PayCard it returns a fixed QR
 * result at once, without scanning. For any other action type it runs the same race as
 * CodeScanner: the platform scanner task against an unlock-code callback.
 */
using System;
using System.Threading.Tasks;
using RenneRen;
using static RenneRen.EServiceLogEnumX;

namespace PritaVia.Shared {
  public class CodeScannerDemo : IOdCodeScanner {
    public async Task<ZXing.Result> GetScanResult(RenneRen.eActionType targetActionType = RenneRen.eActionType.Unspecified) {
      switch (targetActionType) {
        case eActionType.Gfale_InsCard:
          // The async method wraps this fixed result in a task that is already complete, so no
          // scanner is started.
          return new ZXing.Result("123456",null,null,ZXing.BarcodeFormat.QR_CODE);
        case eActionType.Gfale_PayCard:
          return new ZXing.Result("123456",null,null,ZXing.BarcodeFormat.QR_CODE);
        case eActionType.Unspecified:
        default:
          TaskCompletionSource<ZXing.Result> tcs = new TaskCompletionSource<ZXing.Result>();
          Task<ZXing.Result> taskQR = PritaVia.Base.Injection.Resolve<PritaVia.Base.ICodeScanner>().GetMobileCodeScanResult(
            unlockCode => { tcs.SetResult(new ZXing.Result(unlockCode,null,null,ZXing.BarcodeFormat.QR_CODE)); });

          // The first of the scanner task and the callback's completion source to finish decides
          // the result. If the scanner wins, the completion source is cancelled.
          Task<ZXing.Result> taskCompelted = await Task.WhenAny(taskQR,tcs.Task);
          if (taskCompelted == taskQR) {
            tcs.SetCanceled();
          }
          return taskCompelted.Result;
      }
    }
  }
}
