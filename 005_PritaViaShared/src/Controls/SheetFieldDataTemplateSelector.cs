/*
 * Picks the view template for each sheet field row. The bound item must be a
 * SheetVM.SheetFieldBindable, and the runtime type of its SheetField chooses one of the template
 * properties. Header and static text default to HeaderSheet and StaticTextSheet views, while the
 * others stay null until set.
 */
using System;
using Xamarin.Forms;
using PritaVia.Shared.Checkin;
namespace PritaVia.Shared.Controls
{
	public class SheetFieldDataTemplateSelector : DataTemplateSelector
	{
		public DataTemplate RadioButtonGroupTemplate { get; set; }
		public DataTemplate HeaderTemplate { get; set; } = new DataTemplate(typeof(HeaderSheet));
		public DataTemplate CheckBoxTemplate { get; set; }
		public DataTemplate TextAreaTemplate { get; set; }
		public DataTemplate TextBoxTemplate { get; set; }
		public DataTemplate ComboBoxTemplate { get; set; }
		public DataTemplate StaticTextTemplate { get; set; } = new DataTemplate(typeof(StaticTextSheet));
		public DataTemplate SignatureBoxTemplate { get; set; }
		public DataTemplate MedInputGroupTemplate { get; set; }

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// A null item also fails this test, so it throws here too.
			if (!(item is SheetVM.SheetFieldBindable))
			{
				throw new Exception("Invalid Sheet Field VM");
			}
			item = ((SheetVM.SheetFieldBindable)item).SheetField;
			// Checks run in order and the first match wins, so a field type that derives from
			// another listed type must be tested above it.
			if (item is RenneRen.SheetFieldMedInputGroup)
			{
				return MedInputGroupTemplate;
			}
			else if (item is RenneRen.SheetFieldRadioButtonGroup)
			{
				return RadioButtonGroupTemplate;
			}
			else if (item is RenneRen.SheetFieldRadioButton || item is RenneRen.SheetFieldCheckBox)
			{
				return CheckBoxTemplate;
			}
			else if (item is RenneRen.SheetFieldTextArea)
			{
				return TextAreaTemplate;
			}
			else if (item is RenneRen.SheetFieldTextBox)
			{
				return TextBoxTemplate;
			}
			else if (item is RenneRen.SheetFieldComboBox)
			{
				return ComboBoxTemplate;
			}
			else if (item is RenneRen.SheetFieldHeader)
			{
				return HeaderTemplate;
			}
			else if (item is RenneRen.SheetFieldStaticText)
			{
				return StaticTextTemplate;
			}
			else if (item is RenneRen.SheetFieldSignatureBox)
			{
				return SignatureBoxTemplate;
			}
			else
			{
				// Unlisted field types throw instead of falling back to a template.
				throw new Exception("Invalid Sheet Field type");
			}
		}
	}
}
