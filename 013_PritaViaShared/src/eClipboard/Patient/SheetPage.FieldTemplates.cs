namespace PritaVia.Shared.eClipboard.Patient
{
    using System.Xml.Serialization;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using PritaVia.Base;
    using PritaVia.Shared.Controls;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PritaVia.Base.PageBase
    {
        ///<summary>Template for a medication input group field.</summary>
        private DataTemplate MedInputGroupTemplate => new DataTemplate(() => {
            MedInputGroupSheet medInputGroupSheet = new MedInputGroupSheet();
            // Each property read builds a new DataTemplate, and each template call builds a new
            // view, so every created input is bound to the shared validator.
            BindGroupValidator(medInputGroupSheet);
            return medInputGroupSheet;
        });

        ///<summary>Template for a radio button group field.</summary>
        private DataTemplate RadioGroupTemplate => new DataTemplate(() => {
            RadioGroupSheet radioGroupSheet = new RadioGroupSheet();
            // Only the radio group binds its choices here; the other inputs get nothing from their
            // field item in these templates.
            radioGroupSheet.SetBinding(RadioGroupSheet.ListRadioButtonsProperty, new Binding("ListRadioButtons"));
            BindGroupValidator(radioGroupSheet);
            return radioGroupSheet;
        });

        ///<summary>Template for a single line text field.</summary>
        private DataTemplate TextBoxTemplate => new DataTemplate(() => {
            TextBoxSheet textBoxSheet = new TextBoxSheet();
            BindGroupValidator(textBoxSheet);
            return textBoxSheet;
        });

        ///<summary>Template for a multi line text field.</summary>
        private DataTemplate TextAreaTemplate => new DataTemplate(() => {
            TextAreaSheet textAreaSheet = new TextAreaSheet();
            BindGroupValidator(textAreaSheet);
            return textAreaSheet;
        });

        ///<summary>Template for a check box field.</summary>
        private DataTemplate CheckBoxTemplate => new DataTemplate(() => {
            CheckBoxSheet checkBoxSheet = new CheckBoxSheet();
            BindGroupValidator(checkBoxSheet);
            return checkBoxSheet;
        });

        ///<summary>Binds the field's group validator to the page's validator.</summary>
        private void BindGroupValidator(BindableObject view) {
            // The binding names _sheetPage as its source, so "PageGroupValidator" resolves against
            // that object rather than the view's BindingContext, which the list sets to each field
            // item.
            view.SetBinding(SheetViewBase.GroupValidatorProperty, new Binding("PageGroupValidator", source: _sheetPage));
        }
    }
}
