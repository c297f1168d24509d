using DorvaNex.Base.Utilities;
using DorvaNex.Utilities;
using PritaVia.Base;
using PritaVia.Base.Attributes;
using PritaVia.Base.Controller;
using PritaVia.Base.Enums;
using PritaVia.Base.Model;
using PritaVia.Base.Resource;
using PritaVia.Base.Utilities;
using PritaVia.Controller;
using PritaVia.Controller.eClipboard;
using PritaVia.Controller.Enums;
using PritaVia.Controller.Factory;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Controls.Dialog.IPagePopup;
using PritaVia.Shared.Controls.Section;
using PritaVia.Shared.eClipboard.Patient.Tab;
using PritaVia.Shared.Resources;
using PritaVia.Utilities;
using PritaVia.Utilities.Enums;
using PritaVia.Utilities.Json;
using PritaVia.Utilities.Map;
using PritaVia.Utilities.Map.Android;
using PritaVia.Utilities.Map.IOS;
using WeldaNex.eServices;
using WeldaNex.PritaVia;
using WeldaNex.PritaVia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
    public partial class SheetPage : PageBase {
        ///<summary>Template for a combo box field whose group validator is bound to this page's PageGroupValidator.</summary>
        private DataTemplate ComboBoxSheetTemplate => new DataTemplate(() => {
            // The property getter builds a new DataTemplate on every read, and each template
            // builds a new field on every use, so no view instance is shared between cells.
            ComboBoxSheet comboBoxSheet=new ComboBoxSheet();
            // The binding source is this page rather than the field's BindingContext, so the field
            // reaches PageGroupValidator even when its own context is the sheet field data;
            // dropping source would look the path up on that data instead.
            comboBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
            return comboBoxSheet;
        });

        ///<summary>Template for a signature box field whose group validator is bound to this page's PageGroupValidator.</summary>
        private DataTemplate SignatureBoxSheetTemplate => new DataTemplate(() => {
            SignatureBoxSheet signatureBoxSheet=new SignatureBoxSheet();
            // Every field type binds to the same page property, which is what lets one validator
            // check the whole form before it is sent.
            signatureBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
            return signatureBoxSheet;
        });

        ///<summary>Template for a check box group field whose group validator is bound to this page's PageGroupValidator.</summary>
        private DataTemplate CheckBoxGroupSheetTemplate => new DataTemplate(() => {
            CheckBoxGroupSheet checkBoxGroupSheet=new CheckBoxGroupSheet();
            checkBoxGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
            return checkBoxGroupSheet;
        });
    }
}
