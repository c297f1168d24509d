using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PaySplits = WeldaNex.PaySplit;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	/// <summary> Patient Payment Page. </summary>
	public partial class PatientPaymentPage:PageBase
	{
		#region MethodsPublic

		/// <summary> Executes GetScannedType. </summary>
		/// <returns> THe scanned type. </returns>
		public ScannedCodeType? GetScannedType()
		{
			//not used in this page. Separate barcode page is used for this data instead.
			return null;
		}

		#endregion
	}
}
