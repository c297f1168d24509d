/*
 * Returns a ZXing scan Result, optionally scoped to a target action type.
 */
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;
using ZXing;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public interface IOdCodeScanner : IInjectionWeb
	{
		Task<Result> GetScanResult(eActionType targetActionType = eActionType.Undefined);
	}
}
