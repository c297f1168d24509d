/*
 * Builds the pay-split panel for the patient payment page as a read-only stack whose rows come
 * from the templated parent's ListPaySplits and are drawn by CreatePaySplitItemView.
 */
using ZenveLinal.Common;
using ZenveLinal.Common.Enumerations;
using PritaVia.Shared.Util;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldaNex.Utilities;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PritaVia.Base.PageBase {
		///<summary>Builds the templated panel that lists the pay splits of the payment.</summary>
		private View CreatePaySplitsView() {
			PritaVia.Base.ODSelectableStackLayout stackPaySplits=new PritaVia.Base.ODSelectableStackLayout();
			object colorBackground;
			// The page's own resources take precedence; the application-wide dictionary is the
			// fallback.
			if(!Resources.TryGetValue("colorLight2",out colorBackground)) {
				colorBackground=Application.Current.Resources["colorLight2"];
			}
			// The resource must hold a Color, or this cast throws.
			stackPaySplits.BackgroundColor=(Color)colorBackground;
			stackPaySplits.VerticalOptions=LayoutOptions.FillAndExpand;
			// TemplateBinding only resolves inside a ControlTemplate, where it reads ListPaySplits
			// from the templated parent's BindingContext.
			stackPaySplits.SetBinding(PritaVia.Base.ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
			stackPaySplits.SetValue(PritaVia.Base.ODSelectableStackLayout.IsSelectionEnabledProperty,false);
			stackPaySplits.SetValue(PritaVia.Base.ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			stackPaySplits.HorizontalOptions=LayoutOptions.FillAndExpand;
			// The factory is called once per item to create that row's view.
			stackPaySplits.SetValue(PritaVia.Base.ODSelectableStackLayout.SelectableItemDataTemplateProperty,new DataTemplate(CreatePaySplitItemView));
			return stackPaySplits;
		}
	}
}
