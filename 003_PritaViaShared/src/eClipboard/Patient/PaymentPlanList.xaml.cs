/*
 * Code-behind for a view whose layout comes entirely from its compiled XAML markup.
 */
namespace PritaVia.Shared.eClipboard.Patient
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanList : PritaVia.Base.ContentViewBase
	{
		public PaymentPlanList()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
