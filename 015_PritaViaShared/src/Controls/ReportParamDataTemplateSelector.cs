/*
 * Picks the Xamarin.Forms data template for a report parameter item from its runtime type, using
 * templates assigned to these properties from outside.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	///<summary>Just ties the Views to the templates based on type
	///</summary>
	class ReportParamDataTemplateSelector : DataTemplateSelector
	{
		public DataTemplate ComboBoxTemplate { get; set; }
		public DataTemplate DateTimeTemplate { get; set; }
		public DataTemplate CheckboxTemplate { get; set; }
		public DataTemplate StringTemplate { get; set; }

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// Items that are not ReportParamBindable throw. The checks run in order and the first
			// match wins, so SelectableListBindable is tested before the typed cases. A
			// ReportParamBindable of any other type gets null.
			if(!(item is ReportParamBindable)) { throw new Exception("Invalid ReportParam"); }
			else if(item is SelectableListBindable) { return ComboBoxTemplate; }
			else if(item is ReportParamBindable<DateTime>) { return DateTimeTemplate; }
			else if(item is ReportParamBindable<bool>) { return CheckboxTemplate; }
			else if(item is ReportParamBindable<string>) { return StringTemplate; }
			else return null;
		}
	}
}
