using PritaVia.Base;
using PritaVia.Base.API;
using PritaVia.Base.Controls;
using PritaVia.Base.Models;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Support;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	public partial class SheetPage : PageBase
	{
		///<summary>Template for a combo box sheet field whose group validator is bound to this page's PageGroupValidator.</summary>
		private DataTemplate CreateComboBoxSheetTemplate()
		{
			// The factory runs once per item the template realizes, so every field view gets its
			// own instance and its own binding.
			return new DataTemplate(() =>
			{
				ComboBoxSheet comboBoxSheet=new ComboBoxSheet();
				// Binding with source:this ties the view to this page rather than its
				// BindingContext, so it still reaches PageGroupValidator after the item's context
				// is set to its sheet field.
				comboBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
				return comboBoxSheet;
			});
		}

		///<summary>Template for a signature box sheet field whose group validator is bound to this page's PageGroupValidator.</summary>
		private DataTemplate CreateSignatureBoxSheetTemplate()
		{
			return new DataTemplate(() =>
			{
				SignatureBoxSheet signatureBoxSheet=new SignatureBoxSheet();
				// Same page-sourced binding, so the signature box is checked with the rest of the
				// form.
				signatureBoxSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
				return signatureBoxSheet;
			});
		}

		///<summary>Template for a check box group sheet field whose group validator is bound to this page's PageGroupValidator.</summary>
		private DataTemplate CreateCheckBoxGroupSheetTemplate()
		{
			return new DataTemplate(() =>
			{
				CheckBoxGroupSheet checkBoxGroupSheet=new CheckBoxGroupSheet();
				checkBoxGroupSheet.SetBinding(SheetViewBase.GroupValidatorProperty,new Binding("PageGroupValidator",source:this));
				return checkBoxGroupSheet;
			});
		}
	}
}
