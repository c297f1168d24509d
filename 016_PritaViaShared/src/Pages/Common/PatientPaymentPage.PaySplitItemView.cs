/*
 * Builds the view for one row of a pay split list and resolves the color its labels share. The row
 * is a three-column grid. Its patient-name and amount labels are bound by property name, so they
 * show data only once the returned view gets a BindingContext with those properties.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Media;

using Plugin.Media.Abstractions;
using PritaVia.Base;
using WeldaNex;

namespace PritaVia.Shared.Pages.Common
{
    public partial class PatientPaymentPage : PageBase
    {
        ///<summary>Builds one row of the pay split list: a "Paid For:" caption, the patient the split is for and the split amount.</summary>
        private View CreatePaySplitItemView()
        {
            Grid grid=new Grid();
            // Phones get no padding; every other idiom gets 15 on all sides.
            grid.Padding=(Device.Idiom==TargetIdiom.Phone) ? new Thickness(0) : new Thickness(15);
            // Three equal star columns give each label a third of the row width, whatever its text
            // length.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            // Font size and color are resolved once and shared by all three labels.
            double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            Color colorLabelDark=GetColorResource("colorLabelDark");
            Label labelPaidFor=new Label {
                Text="Paid For:",
                LineBreakMode=LineBreakMode.TailTruncation,
                FontAttributes=FontAttributes.Bold,
                FontSize=fontSizeMedium,
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                TextColor=colorLabelDark
            };
            Grid.SetColumn(labelPaidFor,0);
            grid.Children.Add(labelPaidFor);
            Label labelPatName=new Label {
                FontAttributes=FontAttributes.Italic,
                FontSize=fontSizeMedium,
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                TextColor=colorLabelDark
            };
            // The path resolves against the BindingContext the returned grid later receives, not
            // against the page.
            labelPatName.SetBinding(Label.TextProperty,"PatSplitDisplayName");
            Grid.SetColumn(labelPatName,1);
            grid.Children.Add(labelPatName);
            Label labelSplitAmt=new Label {
                Padding=new Thickness(0,0,15,0),
                FontAttributes=FontAttributes.Italic,
                FontSize=fontSizeMedium,
                HorizontalTextAlignment=TextAlignment.End,
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                TextColor=colorLabelDark
            };
            // "{0:C}" formats the amount as currency in the current culture, e.g. 12.5 shows as
            // "$12.50" under en-US.
            labelSplitAmt.SetBinding(Label.TextProperty,"SplitAmt",stringFormat:"{0:C}");
            Grid.SetColumn(labelSplitAmt,2);
            grid.Children.Add(labelSplitAmt);
            return grid;
        }

        ///<summary>Looks up a color in the page resources first, then in the application resources.</summary>
        private Color GetColorResource(string key)
        {
            object value;
            // The type check skips a key that exists but holds a non-Color value, so lookup falls
            // through to the application resources.
            if(Resources!=null && Resources.TryGetValue(key,out value) && value is Color) {
                return (Color)value;
            }
            // Application.Current can be null, so the null-conditional avoids an exception.
            if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value) && value is Color) {
                return (Color)value;
            }
            // Color.Default leaves the labels at the platform's default text color.
            return Color.Default;
        }
    }
}
