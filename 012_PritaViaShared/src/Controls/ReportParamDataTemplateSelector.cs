/*
 * Picks one of four settable data templates for a report parameter, based on the parameter's
 * runtime type.
 */
using PritaVia.Shared.eClipboard.Staff;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
    class ReportParamDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ComboBoxTemplate { get; set; }
        public DataTemplate DateTimeTemplate { get; set; }
        public DataTemplate CheckboxTemplate { get; set; }
        public DataTemplate StringTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Anything that is not a report parameter throws instead of getting a template.
            if (!(item is ReportParamBindable))
                throw new Exception("Invalid ReportParam");

            // Checked first, so a selectable list gets the combo box even if it also matches a
            // later type.
            if (item is SelectableListBindable)
                return ComboBoxTemplate;
            if (item is ReportParamBindable<DateTime>)
                return DateTimeTemplate;
            if (item is ReportParamBindable<bool>)
                return CheckboxTemplate;
            if (item is ReportParamBindable<string>)
                return StringTemplate;
            // A report parameter of any other type gets a null template.
            return null;
        }
    }
}
