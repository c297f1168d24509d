/*
 * Builds the pay-split list shown inside a templated view: a non-selectable stack layout whose
 * items come from the templated parent's binding context, with each item drawn by
 * LoadPaySplitItemTemplate, and colors looked up first in the page's resources, then the app's.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using CodeBase;
using PritaVia.Popups;
using PritaVia.Shared.Popups.Common;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		///<summary>Builds the layout that lists the pay splits of the templated parent's binding context.</summary>
		private object LoadPaySplitsTemplate()
		{
			ODSelectableStackLayout stackLayoutPaySplits=new ODSelectableStackLayout();
			// The cast throws if the resource under this key is not a Color.
			stackLayoutPaySplits.BackgroundColor=(Color)GetStaticResource("colorLight2");
			stackLayoutPaySplits.VerticalOptions=LayoutOptions.FillAndExpand;
			// A TemplateBinding resolves against the templated parent, so the list follows that
			// parent's BindingContext, not this layout's own.
			stackLayoutPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
			// Selection and its arrow are both switched off, so the rows are display-only.
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			stackLayoutPaySplits.HorizontalOptions=LayoutOptions.FillAndExpand;
			// The method is passed as a factory, so the template calls it to build each item's
			// view.
			stackLayoutPaySplits.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,new DataTemplate(LoadPaySplitItemTemplate));
			return stackLayoutPaySplits;
		}

		///<summary>Looks up a resource in the page's resources first, then in the application's resources.</summary>
		private object GetStaticResource(string key)
		{
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// Reached only when the page has no resource dictionary or its dictionary lacks the
			// key.
			return Application.Current.Resources[key];
		}
	}
}
