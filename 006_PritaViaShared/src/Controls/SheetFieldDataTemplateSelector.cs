/*
 * Chooses the Xamarin.Forms template for each sheet-field row by unwrapping the SheetFieldBindable
 * and testing its SheetField's runtime type in a fixed order, where the first match wins.
 * Templates without a default stay null until the consumer assigns them, and a null template is
 * returned as-is.
 */
using RenneRen;
using PritaVia.Shared.Checkin.SheetVM;
using Xamarin.Forms;
using System;

namespace PritaVia.Shared.Controls
{
    public class SheetFieldDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RadioButtonGroupTemplate { get; set; }

		public DataTemplate CheckBoxTemplate { get; set; }

		public DataTemplate TextAreaTemplate { get; set; }

		public DataTemplate TextBoxTemplate { get; set; }

		public DataTemplate ComboBoxTemplate { get; set; }

		public DataTemplate SignatureBoxTemplate { get; set; }

		public DataTemplate MedInputGroupTemplate { get; set; }

		/// <summary>
		/// Only the header and static-text templates have defaults, built from HeaderSheet and
		/// StaticTextSheet.
		/// </summary>
		public DataTemplate HeaderTemplate { get; set; } = new DataTemplate(typeof(HeaderSheet));

		public DataTemplate StaticTextTemplate { get; set; } = new DataTemplate(typeof(StaticTextSheet));

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// Rows that are not SheetFieldBindable throw instead of falling back to a template.
			if (!(item is SheetFieldBindable))
			{
				throw new Exception("Invalid Sheet Field VM");
			}
				
			// From here on, the checks test the wrapped field, not the row view model.
			item = ((SheetFieldBindable)item).SheetField;
			if (item is SheetFieldMedInputGroup)
			{
				return MedInputGroupTemplate;
			}

			if (item is SheetFieldRadioButtonGroup)
			{
				return RadioButtonGroupTemplate;
			}

			// Single radio buttons and checkboxes share one template.
			if (item is SheetFieldRadioButton||
				item is SheetFieldCheckBox)
			{
				return CheckBoxTemplate;
			}

			if (item is SheetFieldTextArea)
			{
				return TextAreaTemplate;
			}

			if (item is SheetFieldTextBox)
			{
				return TextBoxTemplate;
			}

			if (item is SheetFieldComboBox)
			{
				return ComboBoxTemplate;
			}

			if (item is SheetFieldHeader)
			{
				return HeaderTemplate;
			}

			if (item is SheetFieldStaticText)
			{
				return StaticTextTemplate;
			}

			if (item is SheetFieldSignatureBox)
			{
				return SignatureBoxTemplate;
			}
			// An unrecognised field type throws rather than returning null.
			throw new Exception("Invalid Sheet Field type");
		}
    }
}
