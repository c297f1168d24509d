/*
 * Builds the payment page's pay split list as a display-only stack layout, bound to the templated
 * parent's ListPaySplits, with each row created by LoadPaySplitTemplate.
 */
using PritaVia.Base;
using PritaVia.Shared.Helpers;
using PritaVia.Shared.Models;
using PritaVia.Shared.ViewModels;
using PritaVia.Shared.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		///<summary>Creates the list of pay splits for the payment. Each split is drawn with the pay split row template.</summary>
		private object LoadPaySplitsTemplate() {
			ODSelectableStackLayout stackLayoutPaySplits=new ODSelectableStackLayout();
			object backgroundColor;
			// Page resources are checked first and application resources second; one of them must
			// define colorLight2 or the cast below fails.
			if(!Resources.TryGetValue("colorLight2",out backgroundColor)) {
				Application.Current.Resources.TryGetValue("colorLight2",out backgroundColor);
			}
			stackLayoutPaySplits.BackgroundColor=(Color)backgroundColor;
			stackLayoutPaySplits.SetValue(View.VerticalOptionsProperty,LayoutOptions.FillAndExpand);
			// TemplateBinding resolves against the templated parent, so items follow that parent's
			// BindingContext.
			stackLayoutPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
			// Selection and its arrow are turned off, so the rows are display only.
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			stackLayoutPaySplits.SetValue(View.HorizontalOptionsProperty,LayoutOptions.FillAndExpand);
			// The factory is called once per item, giving every split its own row view.
			DataTemplate dataTemplatePaySplit=new DataTemplate(LoadPaySplitTemplate);
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,dataTemplatePaySplit);
			return stackLayoutPaySplits;
		}
	}
}
