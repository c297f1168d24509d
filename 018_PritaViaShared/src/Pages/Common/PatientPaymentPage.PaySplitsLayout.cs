/*
 * Builds the pay split list for the patient payment page as a stacked layout that shows one
 * templated row per split.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Services;
using xCodeBaseStandard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase {
		///<summary>Builds the templated list of pay splits. Selection is turned off.</summary>
		private View CreatePaySplitsLayout() {
			ODSelectableStackLayout layout=new ODSelectableStackLayout();
			layout.BackgroundColor=(Color)Application.Current.Resources["colorLight"];
			layout.VerticalOptions=LayoutOptions.FillAndExpand;
			// TemplateBinding resolves against the templated parent, so the rows follow that
			// parent's BindingContext.ListPaySplits rather than this layout's own context.
			layout.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
			layout.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
			layout.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			layout.HorizontalOptions=LayoutOptions.FillAndExpand;
			// The DataTemplate calls CreatePaySplitView to build the view for each item.
			layout.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,new DataTemplate(CreatePaySplitView));
			return layout;
		}
	}
}
