/*
 * Shows a popup that binds a PIN view model, focuses the entry when it appears, and trims the
 * typed text to at most four characters by dropping a last character that is not a digit.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinInputPage: PopupPageBase
    {
        public PinInputPage(PinInputVM viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;

            //Listen to changes as user changes the text
            PinEntry.TextChanged += PinEntry_TextChanged;
        }

        void PinEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text raises this handler again, so pasted "123456" is trimmed to "12345" and
            // then to "1234".
            if (PinEntry.Text.Length > 4 || (PinEntry.Text.Length > 0 && !char.IsDigit(PinEntry.Text[PinEntry.Text.Length - 1])))
            {
                PinEntry.Text = PinEntry.Text.Substring(0, PinEntry.Text.Length - 1);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PinEntry.Focus();
        }
    }
}
