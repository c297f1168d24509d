/*
 * Popup page bound to the given PinInputVM that keeps its PIN entry to at most four digits by
 * trimming each bad keystroke, and focuses that entry when shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinInputPage : Base.PopupPageBase
    {
        public PinInputPage(PinInputVM viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
            PinEntry.TextChanged += PinEntry_TextChanged;
        }

        private void PinEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the last character is checked, so typing "12345" or "12a" drops the final
            // character, giving "1234" or "12"; setting Text raises TextChanged again, which
            // checks the shortened text.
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
