/*
 * Shows a popup with a loading prompt, binds a new LoadingVM that carries the given text, and
 * keeps the hardware back button from closing it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LoadingPage(string prompt)
        {
            InitializeComponent();
            BindingContext = new LoadingVM() { Prompt = prompt };
        }

        protected override bool OnBackButtonPressed()
        {
            //Made this true so user cannot click back button
            return true;
        }
    }
}
