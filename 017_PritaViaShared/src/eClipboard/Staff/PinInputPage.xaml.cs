/*
 * Popup page bound to the given view model; it keeps the PIN entry to at most four digits as the
 * user types and focuses that entry when the page appears.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PinInputPage : PopupPageBase {
		public PinInputPage(PinInputVM viewModel) {
			InitializeComponent();
			BindingContext=viewModel;
			PinEntry.TextChanged+=PinEntry_TextChanged;
		}

		private void PinEntry_TextChanged(object sender,TextChangedEventArgs e) {
			// Drops only the newest character, e.g. "12a" becomes "12" and "12345" becomes "1234";
			// setting Text raises TextChanged again, so the shortened text is checked once more.
			if(PinEntry.Text.Length > 4 || (PinEntry.Text.Length > 0 && !char.IsDigit(PinEntry.Text[PinEntry.Text.Length-1]))) {
				PinEntry.Text=PinEntry.Text.Substring(0,PinEntry.Text.Length-1);
			}
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			PinEntry.Focus();
		}
	}
}
