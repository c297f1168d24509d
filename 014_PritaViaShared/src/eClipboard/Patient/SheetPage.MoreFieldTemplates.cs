using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Patient {
  public partial class SheetPage : PageBase {

    ///<summary>Template for a combo box field, validated by the page's group validator.</summary>
    private DataTemplate CreateComboBoxSheetTemplate() {
      // The factory runs once per item the template creates, so every field view gets its own
      // binding rather than sharing one instance.
      return new DataTemplate(() => {
        ComboBoxSheet comboBoxSheet=new ComboBoxSheet();
        // Binding source is this page, not the view's BindingContext, so PageGroupValidator
        // resolves even though each field's context is its own sheet item. All field templates
        // bind the same property so the whole form validates together.
        comboBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
        return comboBoxSheet;
      });
    }

    ///<summary>Template for a signature box field, validated by the page's group validator.</summary>
    private DataTemplate CreateSignatureBoxSheetTemplate() {
      return new DataTemplate(() => {
        SignatureBoxSheet signatureBoxSheet=new SignatureBoxSheet();
        signatureBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
        return signatureBoxSheet;
      });
    }

    ///<summary>Template for a checkbox group field, validated by the page's group validator.</summary>
    private DataTemplate CreateCheckBoxGroupSheetTemplate() {
      return new DataTemplate(() => {
        CheckBoxGroupSheet checkBoxGroupSheet=new CheckBoxGroupSheet();
        checkBoxGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
        return checkBoxGroupSheet;
      });
    }
  }
}
