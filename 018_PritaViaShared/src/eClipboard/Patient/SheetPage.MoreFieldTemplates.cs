using PritaVia.Base;
using PritaVia.Shared.Helpers;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PageBase
    {
        ///<summary>Template for a combo box sheet field that validates with the page's group validator.</summary>
        private DataTemplate CreateComboBoxSheetTemplate()
        {
            // The factory runs once per realized item, so every field view gets its own binding;
            // views created this way all share the one validator held by _sheetPage.
            return new DataTemplate(() =>
            {
                ComboBoxSheet comboBoxSheet = new ComboBoxSheet();
                // Binding with an explicit source ignores the item's BindingContext, so the
                // validator follows the page even though each field is bound to its own sheet
                // item. If PageGroupValidator is replaced later, bound fields pick up the new
                // value.
                comboBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty, new Binding("PageGroupValidator", source: _sheetPage));
                return comboBoxSheet;
            });
        }

        ///<summary>Template for a signature box sheet field that validates with the page's group validator.</summary>
        private DataTemplate CreateSignatureBoxSheetTemplate()
        {
            return new DataTemplate(() =>
            {
                SignatureBoxSheet signatureBoxSheet = new SignatureBoxSheet();
                signatureBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty, new Binding("PageGroupValidator", source: _sheetPage));
                return signatureBoxSheet;
            });
        }

        ///<summary>Template for a check box group sheet field that validates with the page's group validator.</summary>
        private DataTemplate CreateCheckBoxGroupSheetTemplate()
        {
            return new DataTemplate(() =>
            {
                CheckBoxGroupSheet checkBoxGroupSheet = new CheckBoxGroupSheet();
                checkBoxGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty, new Binding("PageGroupValidator", source: _sheetPage));
                return checkBoxGroupSheet;
            });
        }
    }
}
