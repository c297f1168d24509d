/*
 * Builds the data templates for five kinds of sheet field views, each of which creates a new view
 * when the template is instantiated. Every view gets its GroupValidator bound to
 * PageGroupValidator on _sheetPage through the shared helper at the end, and the radio group also
 * binds its button list.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class SheetPage : PageBase
    {
        private DataTemplate CreateMedInputGroupSheetTemplate()
        {
            // The factory runs each time the template is instantiated, so each item gets its own
            // view and its own binding.
            return new DataTemplate(() =>
            {
                MedInputGroupSheet medinputgroupsheet = new MedInputGroupSheet();
                SetGroupValidatorBinding(medinputgroupsheet);
                return medinputgroupsheet;
            });
        }

        private DataTemplate CreateRadioGroupSheetTemplate()
        {
            return new DataTemplate(() =>
            {
                RadioGroupSheet radiogroupsheet = new RadioGroupSheet();
                // This binding has no source, so ListRadioButtons resolves against the view's
                // BindingContext, typically the item being shown.
                radiogroupsheet.SetBinding(RadioGroupSheet.ListRadioButtonsProperty, new Binding("ListRadioButtons"));
                SetGroupValidatorBinding(radiogroupsheet);
                return radiogroupsheet;
            });
        }

        private DataTemplate CreateTextBoxSheetTemplate()
        {
            return new DataTemplate(() =>
            {
                TextBoxSheet textboxsheet = new TextBoxSheet();
                SetGroupValidatorBinding(textboxsheet);
                return textboxsheet;
            });
        }

        private DataTemplate CreateTextAreaSheetTemplate()
        {
            return new DataTemplate(() =>
            {
                TextAreaSheet textareasheet = new TextAreaSheet();
                SetGroupValidatorBinding(textareasheet);
                return textareasheet;
            });
        }

        private DataTemplate CreateCheckBoxSheetTemplate()
        {
            return new DataTemplate(() =>
            {
                CheckBoxSheet checkboxsheet = new CheckBoxSheet();
                SetGroupValidatorBinding(checkboxsheet);
                return checkboxsheet;
            });
        }

        private void SetGroupValidatorBinding(BindableObject view)
        {
            // The explicit source makes the path resolve on _sheetPage instead of the item's
            // BindingContext, so every field view reads the same page-level validator.
            view.SetBinding(SheetViewBase.GroupValidatorProperty, new Binding("PageGroupValidator", source: _sheetPage));
        }
    }
}
