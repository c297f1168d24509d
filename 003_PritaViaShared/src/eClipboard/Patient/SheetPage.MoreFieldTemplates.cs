using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class SheetPage : PageBase
    {
        ///<summary>Template for a combo box field that validates with the rest of the page.</summary>
        private DataTemplate CreateComboBoxSheetTemplate()
        {
            // The factory runs for every view the template creates, so each instance gets its own
            // binding.
            return new DataTemplate(() => BindPageGroupValidator(new ComboBoxSheet()));
        }

        ///<summary>Template for a signature box field that validates with the rest of the page.</summary>
        private DataTemplate CreateSignatureBoxSheetTemplate()
        {
            return new DataTemplate(() => BindPageGroupValidator(new SignatureBoxSheet()));
        }

        ///<summary>Template for a check box group field that validates with the rest of the page.</summary>
        private DataTemplate CreateCheckBoxGroupSheetTemplate()
        {
            return new DataTemplate(() => BindPageGroupValidator(new CheckBoxGroupSheet()));
        }

        ///<summary>Binds the sheet view's group validator to this page's validator.</summary>
        private object BindPageGroupValidator(BindableObject sheetView)
        {
            // Setting the source to this page makes the path resolve on the page instead of the
            // view's own binding context.
            sheetView.SetBinding(SheetViewBase.GroupValidatorProperty, new Binding("PageGroupValidator", source: this));
            // Returns object to fit DataTemplate's Func<object> factory.
            return sheetView;
        }
    }
}
