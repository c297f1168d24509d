/*
 * Chooses a Xamarin.Forms data template for each report parameter from the item's runtime type:
 * selectable lists get the combo box template, and DateTime, Boolean and string parameters get
 * their own templates. Any other ReportParamBindable gets null. The first matching check wins, so
 * SelectableListBindable is tested before the typed cases.
 */
using PritaVia.Shared.eClipboard.Staff;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
    internal class ReportParamDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Templates stay null until assigned, so an unassigned template hands null back for its
        /// matching items.
        /// </summary>
        public DataTemplate ComboBoxTemplate { get; set; }
        public DataTemplate DateTimeTemplate { get;  set; }
        public DataTemplate CheckboxTemplate { get;  set; }
        public DataTemplate StringTemplate { get;  set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Null also fails this test, so a null item throws.
            if (!(item is ReportParamBindable))
            {
                throw new Exception("Invalid ReportParam");
            }
            else if (item is SelectableListBindable)
            {
                return ComboBoxTemplate;
            }
            else if (item is ReportParamBindable<DateTime>)
            {
                return DateTimeTemplate;
            }
            else if (item is ReportParamBindable<Boolean>)
            {
                return CheckboxTemplate;
            }
            else if (item is ReportParamBindable<string>)
            {
                return StringTemplate;
            }
            else
            {
                return null;
            }
        }
    }
}
