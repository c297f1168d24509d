/*
 * Builds the pay-split list for the payment page as a non-selectable stack layout whose items come
 * through a template binding. Each item's view is produced by LoadPaidForTemplate. Colors are
 * resolved through a helper that checks page resources before application resources.
 */
using System.Linq;
using WeldaNex;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using ZXing.Common;
using CodeBase;
using Color = Xamarin.Forms.Color;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Shared.Pages.Common
{
	public partial class PatientPaymentPage : PageBase
	{
		///<summary>Builds the templated view that lists the splits of the payment. Items come from the templated parent's BindingContext.ListPaySplits.</summary>
		private View LoadPaySplitsTemplate()
		{
			ODSelectableStackLayout stackLayoutPaySplits=new ODSelectableStackLayout();
			stackLayoutPaySplits.BackgroundColor=GetResourceColor("colorLight2");
			stackLayoutPaySplits.SetValue(View.VerticalOptionsProperty,LayoutOptions.FillAndExpand);
			// TemplateBinding resolves against the templated parent, so the list only fills when
			// this view is used inside a control template.
			stackLayoutPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			stackLayoutPaySplits.SetValue(View.HorizontalOptionsProperty,LayoutOptions.FillAndExpand);
			// The DataTemplate calls LoadPaidForTemplate to create a fresh view for each item.
			DataTemplate dataTemplatePaySplit=new DataTemplate(LoadPaidForTemplate);
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,dataTemplatePaySplit);
			return stackLayoutPaySplits;
		}

		///<summary>Looks up a color resource on this page first, then on the application.</summary>
		private Color GetResourceColor(string key)
		{
			// A page-level entry overrides an application-level entry with the same key.
			if(Resources!=null && Resources.TryGetValue(key,out object valueLocal)) {
				return (Color)valueLocal;
			}
			// Throws if the key is missing from the application resources, or if its value is not
			// a Color.
			return (Color)Application.Current.Resources[key];
		}
	}
}
