/*
 * Builds Xamarin.Forms data templates for the sheet's field views. Each template creates a new
 * sheet view and binds that view's group validator to the PageGroupValidator path on _sheetPage,
 * so each generated field reports to one shared validator.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient {
	public partial class SheetPage:PageBase {
		///<summary>Binds a sheet view's group validator to the validator of this page.</summary>
		private void BindGroupValidator(BindableObject sheetView) {
			// Because the binding names an explicit source, it resolves independently of the
			// view's BindingContext.
			sheetView.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:_sheetPage));
		}

		internal DataTemplate CreateMedInputGroupTemplate() {
			// The factory runs each time the template is realized, so every view gets its own
			// instance and bindings.
			return new DataTemplate(() => {
				MedInputGroupSheet medInputGroupSheet=new MedInputGroupSheet();
				BindGroupValidator(medInputGroupSheet);
				return medInputGroupSheet;
			});
		}

		internal DataTemplate CreateRadioGroupTemplate() {
			return new DataTemplate(() => {
				RadioGroupSheet radioGroupSheet=new RadioGroupSheet();
				// With no source given, "ListRadioButtons" resolves against whatever
				// BindingContext the view receives.
				radioGroupSheet.SetBinding(RadioGroupSheet.ListRadioButtonsProperty,new Binding("ListRadioButtons"));
				BindGroupValidator(radioGroupSheet);
				return radioGroupSheet;
			});
		}

		internal DataTemplate CreateTextBoxTemplate() {
			return new DataTemplate(() => {
				TextBoxSheet textBoxSheet=new TextBoxSheet();
				BindGroupValidator(textBoxSheet);
				return textBoxSheet;
			});
		}

		internal DataTemplate CreateTextAreaTemplate() {
			return new DataTemplate(() => {
				TextAreaSheet textAreaSheet=new TextAreaSheet();
				BindGroupValidator(textAreaSheet);
				return textAreaSheet;
			});
		}

		/// <summary>
		/// The check-box template follows the same pattern as the text templates and adds no
		/// item-specific binding.
		/// </summary>
		internal DataTemplate CreateCheckBoxTemplate() {
			return new DataTemplate(() => {
				CheckBoxSheet checkBoxSheet=new CheckBoxSheet();
				BindGroupValidator(checkBoxSheet);
				return checkBoxSheet;
			});
		}
	}
}
