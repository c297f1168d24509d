/*
 * XAML page whose constructor only loads its compiled markup through InitializeComponent.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidationFailedPage:PageBase
	{
		public ValidationFailedPage() {
			InitializeComponent();
		}
	}
}
