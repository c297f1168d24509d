/*
 * Device-injected scanner contract returning a ZXing Result, with a string callback passed in.
 */
using System;
using System.Threading.Tasks;
using ZXing;

namespace PritaVia.Base
{
    public interface ICodeScanner : IInjectionDevice
    {
        Task<Result> GetMobileCodeScanResult(Action<string> onUnlockEntered);
    }
}
