/*
 * Popup page that builds its XAML layout and binds it to the operatory preview view model it is
 * given.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OperatoryPreviewPopup : PopupPageBase
	{
		public OperatoryPreviewPopup(OperatoryPreviewVM vm) : base()
		{
			InitializeComponent();
			// Assigned after InitializeComponent, so the XAML-created elements inherit vm as their
			// binding source.
			BindingContext = vm;
		}
	}
}
