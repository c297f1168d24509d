using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RadioGroupSheet = PritaVia.Shared.Controls.RadioGroupSheet;

namespace PritaVia.Shared.eClipboard.Patient {
	/// <summary>Sheet page is able to open a sheet and enable the user to fill in questions from the sheet.</summary>
	public partial class SheetPage : PageBase {
		///<summary>Template for a medical input group of the sheet.</summary>
		private DataTemplate CreateMedInputGroupSheetTemplate() {
			// The factory runs once for each view the template creates, so each view gets its own
			// instance and its own validator binding.
			return new DataTemplate(() => {
				MedInputGroupSheet medInputGroupSheet=new MedInputGroupSheet();
				BindGroupValidator(medInputGroupSheet);
				return medInputGroupSheet;
			});
		}

		///<summary>Template for a radio button group of the sheet, its buttons come from the binding context.</summary>
		private DataTemplate CreateRadioGroupSheetTemplate() {
			return new DataTemplate(() => {
				RadioGroupSheet radioGroupSheet=new RadioGroupSheet();
				// This path resolves against the item set as the view's BindingContext, so the
				// item must expose ListRadioButtons.
				radioGroupSheet.SetBinding(RadioGroupSheet.ListRadioButtonsProperty,new Binding("ListRadioButtons"));
				BindGroupValidator(radioGroupSheet);
				return radioGroupSheet;
			});
		}

		///<summary>Template for a text box of the sheet.</summary>
		private DataTemplate CreateTextBoxSheetTemplate() {
			return new DataTemplate(() => {
				TextBoxSheet textBoxSheet=new TextBoxSheet();
				BindGroupValidator(textBoxSheet);
				return textBoxSheet;
			});
		}

		///<summary>Template for a text area of the sheet.</summary>
		private DataTemplate CreateTextAreaSheetTemplate() {
			return new DataTemplate(() => {
				TextAreaSheet textAreaSheet=new TextAreaSheet();
				BindGroupValidator(textAreaSheet);
				return textAreaSheet;
			});
		}

		///<summary>Template for a check box of the sheet.</summary>
		private DataTemplate CreateCheckBoxSheetTemplate() {
			return new DataTemplate(() => {
				CheckBoxSheet checkBoxSheet=new CheckBoxSheet();
				BindGroupValidator(checkBoxSheet);
				return checkBoxSheet;
			});
		}

		///<summary>Binds the group validator of the view to the page group validator of this page.</summary>
		private void BindGroupValidator(BindableObject view) {
			// The explicit source makes this binding ignore the view's BindingContext, which is
			// the sheet item. Every view then follows the same PageGroupValidator, and a change to
			// it reaches all of them.
			view.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:_sheetPage));
		}
	}
}
