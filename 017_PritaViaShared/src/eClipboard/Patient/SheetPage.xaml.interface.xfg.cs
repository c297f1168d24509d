/*
 * Builds data templates for three kinds of sheet group views, combo box, signature box and check
 * box groups, and binds every view they create to the page's shared group validator before handing
 * it back.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient {

    public partial class SheetPage {

        private DataTemplate CreateComboBoxGroupTemplate() {
            // The factory runs each time the template is realized, so every item gets its own new
            // view with its own binding.
            return new DataTemplate(() => BindToPageGroupValidator(new ComboBoxSheet()));
        }

        private DataTemplate CreateSignatureBoxGroupTemplate() {
            return new DataTemplate(() => BindToPageGroupValidator(new SignatureBoxSheet()));
        }

        private DataTemplate CreateCheckBoxGroupTemplate() {
            return new DataTemplate(() => BindToPageGroupValidator(new CheckBoxGroupSheet()));
        }

        private object BindToPageGroupValidator(SheetViewBase sheetView) {
            // The binding source is the element named "_sheetPage", looked up by name, and the
            // view's GroupValidatorProperty follows that element's PageGroupValidator.
            sheetView.SetBinding(SheetViewBase.GroupValidatorProperty, new Binding("PageGroupValidator", source: this.FindByName("_sheetPage")));
            return sheetView;
        }
    }
}
