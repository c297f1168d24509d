/*
 * Shows a popup page for entering a PIN, bound to the supplied view model. Each edit is trimmed so
 * the entry holds at most four digits, and the field is focused when the page appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinInputPage : PritaVia.Base.PopupPageBase
    {
        public PinInputPage(PinInputVM viewModel)
        {
            InitializeComponent();
            this.BindingContext = viewModel;
            PinEntry.TextChanged += PinEntry_TextChanged;
        }

        void PinEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the last character is checked and dropped, so "12345" becomes "1234" and "12a"
            // becomes "12". Setting Text raises this handler again, and the shortened text then
            // passes the check.
            if (PinEntry.Text.Length > 4 || (PinEntry.Text.Length > 0 && !Char.IsDigit(PinEntry.Text[PinEntry.Text.Length - 1])))
                PinEntry.Text = PinEntry.Text.Substring(0, PinEntry.Text.Length - 1);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On appearing, show the keyboard by default
            PinEntry.Focus();
        }
    }
}
