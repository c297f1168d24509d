/*
 * Builds a display-only stack of payment splits, bound through the templated parent's binding
 * context, with each row created by LoadPaySplitItemTemplate.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using System.Diagnostics.CodeAnalysis;

namespace PritaVia.Shared.Pages.Common;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PatientPaymentPage : PageBase {
	///<summary>Builds the list of payment splits, bound through the templated parent's binding context.</summary>
	private object LoadPaySplitsTemplate() {
		ODSelectableStackLayout layoutPaySplits=new ODSelectableStackLayout();
		// Looking up a missing resource key with this indexer throws, so "colorLight2" must be
		// defined in the app resources.
		layoutPaySplits.BackgroundColor=(Color)Application.Current.Resources["colorLight2"];
		layoutPaySplits.VerticalOptions=LayoutOptions.FillAndExpand;
		// The path resolves on the templated parent, whose binding context must expose
		// ListPaySplits.
		layoutPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
		// Selection and the arrow are both turned off, so rows only display.
		layoutPaySplits.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
		layoutPaySplits.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
		layoutPaySplits.HorizontalOptions=LayoutOptions.FillAndExpand;
		// The factory runs once per item to create that row's view.
		layoutPaySplits.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,new DataTemplate(LoadPaySplitItemTemplate));
		return layoutPaySplits;
	}
}
