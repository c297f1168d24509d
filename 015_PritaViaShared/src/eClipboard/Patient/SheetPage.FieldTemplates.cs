using Xamarin.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Patient {
	public partial class SheetPage : PageBase {

		///<summary>Field layout for a medication input group.</summary>
		private DataTemplate CreateMedInputGroupSheetTemplate() {
			// The factory runs once for each item shown, so each field gets a fresh view and its
			// own validator binding.
			return new DataTemplate(() => {
				MedInputGroupSheet medInputGroupSheet=new MedInputGroupSheet();
				medInputGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,CreatePageGroupValidatorBinding());
				return medInputGroupSheet;
			});
		}

		///<summary>Field layout for a group of radio buttons.</summary>
		private DataTemplate CreateRadioGroupSheetTemplate() {
			return new DataTemplate(() => {
				RadioGroupSheet radioGroupSheet=new RadioGroupSheet();
				// This path has no source, so it resolves against the item bound to this view,
				// which makes the choices come from the field's own data.
				radioGroupSheet.SetBinding(RadioGroupSheet.ListRadioButtonsProperty,new Binding("ListRadioButtons"));
				radioGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,CreatePageGroupValidatorBinding());
				return radioGroupSheet;
			});
		}

		///<summary>Field layout for a single-line text box.</summary>
		private DataTemplate CreateTextBoxSheetTemplate() {
			return new DataTemplate(() => {
				TextBoxSheet textBoxSheet=new TextBoxSheet();
				textBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,CreatePageGroupValidatorBinding());
				return textBoxSheet;
			});
		}

		///<summary>Field layout for a multi-line text area.</summary>
		private DataTemplate CreateTextAreaSheetTemplate() {
			return new DataTemplate(() => {
				TextAreaSheet textAreaSheet=new TextAreaSheet();
				textAreaSheet.SetBinding(SheetViewBase.GroupValidatorProperty,CreatePageGroupValidatorBinding());
				return textAreaSheet;
			});
		}

		///<summary>Field layout for a check box.</summary>
		private DataTemplate CreateCheckBoxSheetTemplate() {
			return new DataTemplate(() => {
				CheckBoxSheet checkBoxSheet=new CheckBoxSheet();
				checkBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,CreatePageGroupValidatorBinding());
				return checkBoxSheet;
			});
		}

		///<summary>Binds a field to the validator shared by the whole page.</summary>
		private Binding CreatePageGroupValidatorBinding() {
			// An explicit source makes this resolve against _sheetPage rather than the field's own
			// BindingContext, so every field reports to the same page-wide validator.
			return new Binding("PageGroupValidator",source:_sheetPage);
		}
	}
}
