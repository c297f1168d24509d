/*
 * Code-behind for the perio exam more-options popup; it builds the XAML layout and binds it to the
 * given view model.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PerioExamEditMoreOptionsPopup : PopupPageBase
	{
		#region Methods
		public PerioExamEditMoreOptionsPopup(PerioExamEditMoreOptionsVM vm)
		{
			InitializeComponent();

			this.BindingContext = vm;
		}
		#endregion
	}
}
