/*
 * Builds the payment page's read-only list of pay splits, whose rows come from a binding rather
 * than being added in code.
 */
using WeldaNex.Crud;
using PritaVia.Base;
using PritaVia.Shared.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase {
		View LoadControls () {
			// Selection and its arrow are turned off, so rows only display data; each row's view
			// comes from LoadPaySplitTemplate.
			ODSelectableStackLayout ssl_ListPaySplits = new ODSelectableStackLayout() {
				BackgroundColor = ODResources.Get<Color>("colorLight2"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsSelectionEnabled = false,
				ShowSelectionArrow = false,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				SelectableItemDataTemplate = new DataTemplate (LoadPaySplitTemplate)
			};
			// A TemplateBinding resolves against the templated parent, so the list fills only when
			// this view sits inside a control template whose BindingContext exposes ListPaySplits.
			ssl_ListPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
			return ssl_ListPaySplits;
		}
	}
}
