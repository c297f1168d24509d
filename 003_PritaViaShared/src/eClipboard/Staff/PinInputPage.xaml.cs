/*
 * Shows a popup that keeps its PIN entry to at most four digits by trimming bad input, and focuses
 * that entry when shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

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
            // Only the last character is checked. Removing it raises TextChanged again, so "12345"
            // becomes "1234" and then passes.
            if (PinEntry.Text.Length>4 || (PinEntry.Text.Length>0 && !Char.IsDigit(PinEntry.Text[PinEntry.Text.Length - 1])))
            {
                PinEntry.Text = PinEntry.Text.Substring(0, PinEntry.Text.Length - 1);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Puts the cursor in the PIN field when the popup opens.
            PinEntry.Focus();
        }
    }
}
