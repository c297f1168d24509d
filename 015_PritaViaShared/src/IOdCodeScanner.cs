using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using ZXing;

namespace PritaVia.Shared {
	/// <summary>
	/// Scanning targets an eActionType; its default value is used when the caller passes none.
	/// </summary>
	public interface IOdCodeScanner:IInjectionWeb {
		/// <summary>
		/// Creates a code scanner instance, sets it to local instance property, and begins scanning.
		/// </summary>
		/// <returns>Only once a barcode is scanned will the task execute.</returns>
		Task<Result> GetScanResult(eActionType targetActionType=default(eActionType));
	}
}
