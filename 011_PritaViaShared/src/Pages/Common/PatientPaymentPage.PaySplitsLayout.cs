/*
 * Builds a read-only list of pay splits for the payment page's control template, with one item
 * view per split. GetStaticResource looks a key up in the page's resources first, then the
 * application's.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PritaVia.Base;
using WeldaNex;
using WeldaNex.CloudServer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage:PageBase
    {
        ///<summary>Builds the list of pay splits shown inside the page's template.</summary>
        private object CreatePaySplitsLayout()
        {
            ODSelectableStackLayout stackLayoutPaySplits=new ODSelectableStackLayout();
            stackLayoutPaySplits.BackgroundColor=(Color)GetStaticResource("colorLight2");
            stackLayoutPaySplits.VerticalOptions=LayoutOptions.FillAndExpand;
            // TemplateBinding resolves against the templated parent, so the items come from
            // ListPaySplits on that parent's BindingContext.
            stackLayoutPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
            // Selection and its arrow are turned off, so the splits are display-only.
            stackLayoutPaySplits.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
            stackLayoutPaySplits.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
            stackLayoutPaySplits.HorizontalOptions=LayoutOptions.FillAndExpand;
            // The template is given a factory method, so CreatePaySplitItemView builds a new view
            // for each split.
            stackLayoutPaySplits.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,new DataTemplate(CreatePaySplitItemView));
            return stackLayoutPaySplits;
        }

        ///<summary>Looks a resource up in the page first, then in the application.</summary>
        private object GetStaticResource(string key)
        {
            if(Resources!=null && Resources.TryGetValue(key,out object value))
            {
                return value;
            }
            // The application's resources are checked only when the page lacks the key.
            if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value))
            {
                return value;
            }
            // Null means neither dictionary holds the key.
            return null;
        }
    }
}
