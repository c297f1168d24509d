/*
 * Builds the row templates for three sheet control kinds: check box, combo box and signature box.
 * Each template wires its control's group validator to the page's PageGroupValidator, so every row
 * shares one validator.
 */
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase
	{
		private void RowsTemplateSelector()
		{
			// The lambda runs each time a row is realized, so every row gets its own control
			// instance.
			_dataTemplateCheckBox = new DataTemplate(() =>
			{
				var checkBox = new PritaVia.Base.CheckBoxGroupSheet();
				// The explicit source ties the binding to _sheetPage rather than the row's
				// BindingContext, so row data can't replace the validator.
				checkBox.SetBinding(
					PritaVia.Base.SheetViewBase.GroupValidatorProperty,
					new Binding(nameof(PageGroupValidator), source: _sheetPage)
				);
				return checkBox;
			});
			_dataTemplateComboBox = new DataTemplate(() =>
			{
				var comboBoxControl = new PritaVia.Base.ComboBoxSheet();
				comboBoxControl.SetBinding(
					PritaVia.Base.SheetViewBase.GroupValidatorProperty,
					new Binding(nameof(PageGroupValidator), source: _sheetPage)
				);
				return comboBoxControl;
			});
			_dataTemplateSignatureBox = new DataTemplate(() =>
			{
				var signatureBoxView = new PritaVia.Base.SignatureBoxSheet();
				signatureBoxView.SetBinding(
					PritaVia.Base.SheetViewBase.GroupValidatorProperty,
					new Binding(nameof(PageGroupValidator), source: _sheetPage)
				);
				return signatureBoxView;
			});
		}
	}
}
