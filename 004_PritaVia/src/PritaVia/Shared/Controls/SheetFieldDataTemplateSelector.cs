/*
 * Picks the Xamarin.Forms template for each sheet field on the check-in sheet. OnSelectTemplate
 * takes a SheetFieldBindable wrapper, unwraps its SheetField and tests that field's runtime type,
 * returning the matching template property. Header and static text have default templates; the
 * other properties stay null until a caller assigns them. Wrappers of any other type, or
 * unrecognised field types, raise an exception.
 */
using System;
using PritaVia.Shared.Checkin.SheetVM;
using Xamarin.Forms;
namespace PritaVia.Shared.Controls
{
    public class SheetFieldDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RadioButtonGroupTemplate { get; set; }
        /// <summary>
        /// Unlike the other properties, HeaderTemplate and StaticTextTemplate start with templates
        /// that build HeaderSheet and StaticTextSheet views, so those field kinds render even when
        /// nothing is assigned.
        /// </summary>
        public DataTemplate HeaderTemplate { get; set; } = new DataTemplate(typeof(HeaderSheet));
        public DataTemplate StaticTextTemplate { get; set; } = new DataTemplate(typeof(StaticTextSheet));
        public DataTemplate CheckBoxTemplate { get; set; }
        public DataTemplate TextAreaTemplate { get; set; }
        public DataTemplate TextBoxTemplate { get; set; }
        public DataTemplate ComboBoxTemplate { get; set; }
        public DataTemplate SignatureBoxTemplate { get; set; }
        public DataTemplate MedInputGroupTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if(!(item is SheetFieldBindable))
            {
                throw new Exception("Invalid Sheet Field VM");
            }
            // Reassigns item to the wrapped field so the type tests below inspect the field model
            // rather than the wrapper.
            item = ((SheetFieldBindable) item).SheetField;
            // The first matching test wins, so a field that matches several types gets the
            // template of the earliest check.
            if(item is RenneRen.SheetFieldMedInputGroup)
            {
                return this.MedInputGroupTemplate;
            }
            if(item is RenneRen.SheetFieldRadioButtonGroup)
            {
                return this.RadioButtonGroupTemplate;
            }
            // Radio buttons and check boxes share CheckBoxTemplate.
            if(item is RenneRen.SheetFieldRadioButton
                || item is RenneRen.SheetFieldCheckBox)
            {
                return this.CheckBoxTemplate;
            }
            if(item is RenneRen.SheetFieldTextArea)
            {
                return this.TextAreaTemplate;
            }
            if(item is RenneRen.SheetFieldTextBox)
            {
                return this.TextBoxTemplate;
            }
            if(item is RenneRen.SheetFieldComboBox)
            {
                return this.ComboBoxTemplate;
            }
            if(item is RenneRen.SheetFieldHeader)
            {
                return this.HeaderTemplate;
            }
            if(item is RenneRen.SheetFieldStaticText)
            {
                return this.StaticTextTemplate;
            }
            if(item is RenneRen.SheetFieldSignatureBox)
            {
                return this.SignatureBoxTemplate;
            }
            // Reached when the wrapped field matches none of the types above.
            throw new Exception("Invalid Sheet Field type");
        }
    }
}
