/*
 * Shows a popup for entering a PIN bound to the given view model; it focuses the entry when shown
 * and trims the entry's last character whenever the text grows past four characters or ends in a
 * non-digit.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PinInputPage: PopupPageBase
	{
		public PinInputPage (PinInputVM viewModel)
		{
			InitializeComponent ();
			this.BindingContext = viewModel;
			PinEntry.TextChanged += PinEntry_TextChanged;
		}

		private void PinEntry_TextChanged(object sender,TextChangedEventArgs e)
		{
			// Setting Text raises TextChanged again, so the check reruns on the shortened text:
			// typing "a" after "12" leaves "12", and a fifth digit after "1234" is removed.
			if(PinEntry.Text.Length>4 || (PinEntry.Text.Length>0 && !char.IsDigit(PinEntry.Text[PinEntry.Text.Length-1])))
				PinEntry.Text=PinEntry.Text.Substring(0,PinEntry.Text.Length-1);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Focus is given once the popup appears, so input goes straight to the PIN entry.
			PinEntry.Focus();
		}
	}
}
