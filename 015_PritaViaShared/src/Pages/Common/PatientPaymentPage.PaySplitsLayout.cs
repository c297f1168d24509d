/*
 * Builds a display-only stack of pay splits, bound through the templated parent's
 * BindingContext.ListPaySplits, with each item built by CreatePaySplitItemView.
 */
using PritaVia.Shared.Logic.Common.PatientPayment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
  public partial class PatientPaymentPage : PritaVia.Base.PageBase {
    ///<summary>Builds the layout that lists the pay splits of the templated parent's binding context.</summary>
    private object CreatePaySplitsLayout() {
      PritaVia.Base.ODSelectableStackLayout stackPaySplits=new PritaVia.Base.ODSelectableStackLayout();
      object colorBackground;
      // Page resources win; otherwise the application resource is used, and that indexer throws if
      // the key is missing there too.
      if(!Resources.TryGetValue("colorLight2",out colorBackground)) {
        colorBackground=Application.Current.Resources["colorLight2"];
      }
      // The cast throws if the resource isn't a Color.
      stackPaySplits.BackgroundColor=(Color)colorBackground;
      stackPaySplits.VerticalOptions=LayoutOptions.FillAndExpand;
      // A TemplateBinding resolves only when this layout sits inside a control template.
      stackPaySplits.SetBinding(PritaVia.Base.ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
      stackPaySplits.SetValue(PritaVia.Base.ODSelectableStackLayout.IsSelectionEnabledProperty,false);
      stackPaySplits.SetValue(PritaVia.Base.ODSelectableStackLayout.ShowSelectionArrowProperty,false);
      stackPaySplits.HorizontalOptions=LayoutOptions.FillAndExpand;
      // The factory builds a new item view for each pay split.
      DataTemplate templatePaySplit=new DataTemplate(CreatePaySplitItemView);
      stackPaySplits.SetValue(PritaVia.Base.ODSelectableStackLayout.SelectableItemDataTemplateProperty,templatePaySplit);
      return stackPaySplits;
    }
  }
}
