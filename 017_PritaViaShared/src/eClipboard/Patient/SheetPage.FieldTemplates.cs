using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldaNex;
using CodeBase;
using FFImageLoading.Forms;
using PritaVia.CommonModels.Enums;
using PritaVia.CommonModels;
using PritaVia.ServiceModels.Patient;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PageBase
    {
        public SheetPage ()
        {
            // Loads the XAML. It must run before anything reads elements declared there.
            InitializeComponent ();
        }

        ///<summary>Template for a medication input group. Validated by the page's group validator.</summary>
        private DataTemplate MedInputGroupTemplate
        {
            get
            {
                // Each read of this property builds a new DataTemplate. Its factory runs once for
                // every view created, so each field view gets its own bindings.
                return new DataTemplate(() =>
                {
                    MedInputGroupSheet medInputGroupSheet=new MedInputGroupSheet();
                    // The path is a string, so renaming PageGroupValidator breaks this binding
                    // only at run time, with no compile error. The explicit source makes it
                    // resolve on _sheetPage instead of on the view's BindingContext.
                    medInputGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:_sheetPage));
                    return medInputGroupSheet;
                });
            }
        }

        ///<summary>Template for a group of radio buttons. Validated by the page's group validator.</summary>
        private DataTemplate RadioGroupTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    RadioGroupSheet radioGroupSheet=new RadioGroupSheet();
                    // With no source given, this path resolves against the view's own
                    // BindingContext, the item it shows, unlike the validator binding below.
                    radioGroupSheet.SetBinding(RadioGroupSheet.ListRadioButtonsProperty,new Binding("ListRadioButtons"));
                    radioGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:_sheetPage));
                    return radioGroupSheet;
                });
            }
        }

        ///<summary>Template for a single line text box. Validated by the page's group validator.</summary>
        private DataTemplate TextBoxTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    TextBoxSheet textBoxSheet=new TextBoxSheet();
                    textBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:_sheetPage));
                    return textBoxSheet;
                });
            }
        }

        ///<summary>Template for a multi line text area. Validated by the page's group validator.</summary>
        private DataTemplate TextAreaTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    TextAreaSheet textAreaSheet=new TextAreaSheet();
                    textAreaSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:_sheetPage));
                    return textAreaSheet;
                });
            }
        }

        ///<summary>Template for a check box. Validated by the page's group validator.</summary>
        private DataTemplate CheckBoxTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    CheckBoxSheet checkBoxSheet=new CheckBoxSheet();
                    checkBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:_sheetPage));
                    return checkBoxSheet;
                });
            }
        }
    }
}
