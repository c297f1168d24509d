/*
 * Picks the view template for each sheet field in a list by unwrapping the item to its sheet field
 * and matching that field's runtime type to one of the template properties. Items that are not
 * wrappers, or fields of a type not matched below, raise an exception.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient.SheetVM;
using RenneRen;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class SheetFieldDataTemplateSelector : DataTemplateSelector
	{
		public DataTemplate? RadioButtonGroupTemplate { get; set; }
		public DataTemplate? CheckBoxTemplate { get; set; }
		public DataTemplate? TextAreaTemplate { get; set; }
		public DataTemplate? TextBoxTemplate { get; set; }
		public DataTemplate? ComboBoxTemplate { get; set; }
		/// <summary>
		/// Header and static text templates default to their own views, but the other template
		/// properties stay null until assigned.
		/// </summary>
		public DataTemplate HeaderTemplate { get; set; } = new DataTemplate(typeof(HeaderSheet));
		public DataTemplate StaticTextTemplate { get; set; } = new DataTemplate(typeof(StaticTextSheet));
		public DataTemplate? SignatureBoxTemplate { get; set; }
		public DataTemplate? MedInputGroupTemplate { get; set; }
		public DataTemplate? CheckBoxGroupTemplate { get; set; }

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			if (!(item is SheetFieldBindable))
				throw new Exception("Invalid Sheet Field VM");

			// The checks below test the wrapped field, not the wrapper, and run in order, so a
			// field matching several types gets the first match.
			item = ((SheetFieldBindable)item).SheetField;

			if (item is SheetFieldMedInputGroup)
				return MedInputGroupTemplate;

			if (item is SheetFieldRadioButtonGroup)
				return RadioButtonGroupTemplate;

			if (item is SheetFieldCheckBoxGroup)
				return CheckBoxGroupTemplate;

			// Single radio buttons and single check boxes share one template.
			if (item is SheetFieldRadioButton || item is SheetFieldCheckBox)
				return CheckBoxTemplate;

			if (item is SheetFieldTextArea)
				return TextAreaTemplate;

			if (item is SheetFieldTextBox)
				return TextBoxTemplate;

			if (item is SheetFieldComboBox)
				return ComboBoxTemplate;

			if (item is SheetFieldHeader)
				return HeaderTemplate;

			if (item is SheetFieldStaticText)
				return StaticTextTemplate;

			if (item is SheetFieldSignatureBox)
				return SignatureBoxTemplate;

			throw new Exception("Invalid Sheet Field type");
		}
	}
}
