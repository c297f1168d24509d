using System.Threading.Tasks;
using RenneRen;
using ZXing;

namespace PritaVia.Shared
{
    ///<summary>Simple interface for scanning barcode using the mobile camera.</summary>
    public interface IOdCodeScanner : PritaVia.Base.IInjectionWeb
	{
		/// <summary>
		/// Result is the ZXing scan result. targetActionType tells the scanner what the scan is for
		/// and defaults to None.
		/// </summary>
		Task<Result> GetScanResult(eActionType targetActionType=eActionType.None);
	}
}
