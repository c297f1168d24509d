/*
 * Shows a Xamarin.Forms popup whose XAML-declared controls bind to the caller's
 * PerioExamEditSettingsVM.
 */
using System.Runtime.CompilerServices;
using PritaVia.Base;
namespace PritaVia.Shared.eClipboard.Staff {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PerioExamEditSettingsPopup : global::PritaVia.Base.PopupPageBase {
		public PerioExamEditSettingsPopup (PerioExamEditSettingsVM vm)
		{
			// Builds the controls from XAML, which the class attribute compiles ahead of time.
			InitializeComponent ();
			base.BindingContext = vm;
		}
	}
}
