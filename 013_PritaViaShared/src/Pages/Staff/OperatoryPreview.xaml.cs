/*
 * Shows a popup page whose XAML-defined controls take their data from the operatory preview view
 * model passed in at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

using WeldaNex;

using PritaVia.Shared.Controls;
using PritaVia.Base.Controls;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OperatoryPreviewPopup : PopupPageBase
	{

		public OperatoryPreviewPopup(eClipboard.Staff.OperatoryPreviewVM vm)
		{
			InitializeComponent();
			// Bindings declared in the XAML read from this view model.
			BindingContext = vm;
		}
	}
}
