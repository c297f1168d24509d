/*
 * Picks the Xamarin.Forms template that renders each sheet field in a list. OnSelectTemplate
 * accepts a bindable wrapper from either the eClipboard patient SheetVM or the older
 * Checkin.SheetVM and takes its SheetField. It then tests that field's runtime type against the
 * known field kinds and returns the matching template property. Most templates must be assigned by
 * whoever creates the selector, and any left unset come back as null. Header and static text have
 * defaults, and any other item or field type throws.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using RenneRen;
using static PritaVia.Shared.eClipboard.Patient.SheetVM;

namespace PritaVia.Shared.Controls {
	public class SheetFieldDataTemplateSelector : DataTemplateSelector {
        public DataTemplate RadioButtonGroupTemplate { get; set; }
        public DataTemplate CheckBoxTemplate { get; set; }
        public DataTemplate TextAreaTemplate { get; set; }
        public DataTemplate TextBoxTemplate { get; set; }
        public DataTemplate ComboBoxTemplate { get; set; }
        public DataTemplate SignatureBoxTemplate { get; set; }
        public DataTemplate MedInputGroupTemplate { get; set; }
        public DataTemplate CheckBoxGroupTemplate { get; set; }
        /// <summary>
        /// These defaults let header and static text fields render even when no template is
        /// assigned; the setters below can replace them.
        /// </summary>
        private DataTemplate _headerTemplate = new DataTemplate(typeof(HeaderSheet));
        private DataTemplate _staticTextTemplate = new DataTemplate(typeof(StaticTextSheet));

        public DataTemplate HeaderTemplate {
            get { return _headerTemplate; }
            set { _headerTemplate = value; }
        }

        public DataTemplate StaticTextTemplate {
            get { return _staticTextTemplate; }
            set { _staticTextTemplate = value; }
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            //The older check-in's sheet fields (PritaVia.Shared.Checkin.SheetVM) are chosen the same way.
            if (!(item is SheetFieldBindable) && !(item is Checkin.SheetVM.SheetFieldBindable)){
                throw new Exception("Invalid Sheet Field VM");
            }
            // For a Checkin wrapper the `as` cast gives null, so `??` falls through to the
            // explicit Checkin cast.
            item = (item as SheetFieldBindable)?.SheetField ?? ((Checkin.SheetVM.SheetFieldBindable)item).SheetField;
            // The first match wins, so this order decides the template whenever a field type
            // derives from another one listed below.
            if (item is SheetFieldMedInputGroup) {
                return MedInputGroupTemplate;
            }
            if (item is SheetFieldRadioButtonGroup) {
                return RadioButtonGroupTemplate;
            }
            if (item is SheetFieldCheckBoxGroup)
            {
                return CheckBoxGroupTemplate;
            }
            // A single radio button has no template of its own and uses the checkbox template.
            if (item is SheetFieldRadioButton || item is SheetFieldCheckBox)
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
            if (item is SheetFieldSignatureBox) {
                return SignatureBoxTemplate;
            }
            // This is also reached when the unwrapped SheetField is null, because `is` is false
            // for null.
            throw new Exception("Invalid Sheet Field type");
        }
    }
}
