/*
 * A popup page for entering a PIN of up to four digits, bound to the supplied view model, which
 * trims bad input as it is typed and focuses the entry on appearing.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinInputPage : PopupPageBase
	{
        public PinInputPage(PinInputVM viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
            PinEntry.TextChanged += PinEntry_TextChanged;
        }

        private void PinEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the last character is checked, so "12a" becomes "12" and "12345" becomes
            // "1234"; setting Text raises this handler again on the shortened text.
            if (PinEntry.Text.Length > 4
                || (PinEntry.Text.Length > 0 && !char.IsDigit(PinEntry.Text[PinEntry.Text.Length - 1])))
            {
                PinEntry.Text = PinEntry.Text.Substring(0, PinEntry.Text.Length - 1);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Focusing on appearing lets typing start in the PIN field without a tap.
            PinEntry.Focus();
        }
    }
}
