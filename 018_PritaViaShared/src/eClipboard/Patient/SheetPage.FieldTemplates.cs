/*
 * Builds the DataTemplates that turn sheet fields into views. Each template creates a new field
 * view per use and binds its group validator to the page's PageGroupValidator, so all views made
 * from these templates draw on one validator source.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	public partial class SheetPage : PageBase
	{
		#region Private

		///<summary>Binds a sheet field's group validator to the page's PageGroupValidator.</summary>
		private Binding GetGroupValidatorBinding()
		{
			// Setting the source makes the path resolve on _sheetPage rather than on the view's
			// own BindingContext.
			return new Binding("PageGroupValidator",source:_sheetPage);
		}

		private DataTemplate GetMedInputGroupTemplate()
		{
			// The factory lambda runs each time the template is instantiated, so every field gets
			// a fresh view and its own Binding.
			return new DataTemplate(() =>
			{
				MedInputGroupSheet medInputGroupSheet=new MedInputGroupSheet();
				medInputGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,GetGroupValidatorBinding());
				return medInputGroupSheet;
			});
		}

		private DataTemplate GetRadioGroupTemplate()
		{
			return new DataTemplate(() =>
			{
				RadioGroupSheet radioGroupSheet=new RadioGroupSheet();
				// This binding has no source, so ListRadioButtons is read from the view's
				// BindingContext rather than from the page.
				radioGroupSheet.SetBinding(RadioGroupSheet.ListRadioButtonsProperty,new Binding("ListRadioButtons"));
				radioGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,GetGroupValidatorBinding());
				return radioGroupSheet;
			});
		}

		private DataTemplate GetTextBoxTemplate()
		{
			return new DataTemplate(() =>
			{
				TextBoxSheet textBoxSheet=new TextBoxSheet();
				textBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,GetGroupValidatorBinding());
				return textBoxSheet;
			});
		}

		private DataTemplate GetTextAreaTemplate()
		{
			return new DataTemplate(() =>
			{
				TextAreaSheet textAreaSheet=new TextAreaSheet();
				textAreaSheet.SetBinding(SheetViewBase.GroupValidatorProperty,GetGroupValidatorBinding());
				return textAreaSheet;
			});
		}

		private DataTemplate GetCheckBoxTemplate()
		{
			return new DataTemplate(() =>
			{
				CheckBoxSheet checkBoxSheet=new CheckBoxSheet();
				checkBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,GetGroupValidatorBinding());
				return checkBoxSheet;
			});
		}

		#endregion
	}
}
