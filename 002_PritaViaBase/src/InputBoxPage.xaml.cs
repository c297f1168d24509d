/*
 * Pop-up page bound to an InputBoxVM that, on each appearance, focuses the text entry only when
 * the view model asks for text input.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Device = Xamarin.Forms.Device;

namespace PritaVia.Base {
    // Supports 
    //      Text Reply (Normal Entry view)
    //      Signature (Sign On Screen - finger swipe)
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputBoxPage : PopupPageBase {                                
        public InputBoxPage(InputBoxVM viewModel) {            
            InitializeComponent();
            BindingContext = viewModel;
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            // The as-cast yields null if the binding context is not an InputBoxVM, so no mode is
            // handled then.
            InputBoxVM vm = BindingContext as InputBoxVM;
            if (vm != null) {
                switch (vm.InputMode) {
                    case InputBoxMode.Text:
                        _odEntry.Focus();
                        break;

                    // Signature mode leaves focus unchanged.
                    case InputBoxMode.Signature:
                        break;

                }                
            }
        }
    }
}
