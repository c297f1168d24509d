/*
 * Popup page that builds its compiled XAML layout and binds it to the given view model.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OperatoryPreviewPopup : PopupPageBase
	{
		public OperatoryPreviewPopup(OperatoryPreviewVM vm)
		{
			InitializeComponent();
			// Bindings declared in the XAML resolve against this view model.
			this.BindingContext = vm;
		}
	}
}
