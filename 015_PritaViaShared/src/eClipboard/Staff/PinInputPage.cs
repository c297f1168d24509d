/*
 * Popup page that binds the given view model and limits the PIN entry to four digits, focusing it
 * when shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PinInputPage : PritaVia.Base.PopupPageBase {
		public PinInputPage(PinInputVM viewModel) {
			InitializeComponent();
			this.BindingContext = viewModel;
			PinEntry.TextChanged += PinEntry_TextChanged;
		}

		private void PinEntry_TextChanged(object sender,TextChangedEventArgs e) {
			// Drops the last character if the text exceeds four characters or ends in a non-digit,
			// e.g. "12a" becomes "12"; setting Text raises TextChanged again.
			if (PinEntry.Text.Length > 4 || (PinEntry.Text.Length > 0 && !char.IsDigit(PinEntry.Text[PinEntry.Text.Length - 1]))) {
				PinEntry.Text = PinEntry.Text.Substring(0, PinEntry.Text.Length - 1);
			}
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			PinEntry.Focus();
		}
	}
}
