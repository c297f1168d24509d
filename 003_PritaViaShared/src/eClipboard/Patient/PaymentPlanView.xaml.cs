/*
 * Code-behind for a compiled XAML view whose constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Base.Controls;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanView : ContentViewBase
	{
		public PaymentPlanView()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();
		}
	}
}
