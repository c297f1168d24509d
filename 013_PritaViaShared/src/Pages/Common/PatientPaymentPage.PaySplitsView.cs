/*
 * Builds the read-only pay splits list for the patient payment page, bound to the binding
 * context's ListPaySplits, with each row made by LoadPaySplitItemView. Colors are looked up on the
 * page first, then in the application resources.
 */
using WeldaNex;
using Rg.Plugins.Popup.Services;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Controls.CarouselView;
using PritaVia.Shared.Models;
using PritaVia.Shared.Pages.Common;
using PritaVia.Shared.Pages.Common.Reports;
using PritaVia.Shared.Services;
using PritaVia.Shared.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using xCodeBaseStandard;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PritaVia.Base.PageBase
	{
		///<summary>Builds the non-selectable list that shows the splits of the payment.</summary>
		private View LoadPaySplitsView()
		{
			ODSelectableStackLayout stackPaySplits=new ODSelectableStackLayout();
			stackPaySplits.BackgroundColor=GetStaticResource<Color>("colorLight2");
			stackPaySplits.SetValue(View.VerticalOptionsProperty,LayoutOptions.FillAndExpand);
			// A TemplateBinding resolves against the templated parent, so the list follows the
			// ListPaySplits of whatever that parent's binding context is.
			stackPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
			// Turning off selection and the arrow leaves the rows display-only.
			stackPaySplits.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
			stackPaySplits.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			stackPaySplits.SetValue(View.HorizontalOptionsProperty,LayoutOptions.FillAndExpand);
			// Passing the factory method creates a new row view for each split.
			DataTemplate templatePaySplit=new DataTemplate(LoadPaySplitItemView);
			stackPaySplits.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,templatePaySplit);
			return stackPaySplits;
		}

		private T GetStaticResource<T>(string key)
		{
			// Page resources win over application resources with the same key.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return (T)value;
			}
			// A key missing here too makes the indexer throw, and a stored value of another type
			// fails the cast.
			return (T)Application.Current.Resources[key];
		}
	}
}
