/*
 * Code-behind for a XAML-compiled view whose constructor only builds its declared markup.
 */
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanList : ContentViewBase
	{
		public PaymentPlanList()
		{
			// Named XAML elements stay null until this call assigns them.
			InitializeComponent();
		}
	}
}
