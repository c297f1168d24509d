/*
 * Builds the visual row used for each entry in the pay split list: a fixed "Paid For:" caption
 * plus two labels bound to the row's item, one for the patient name and one for the amount. Colors
 * come from GetResourceColor, which checks this page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WeldaNex;
using PritaVia.Shared.ViewModels;
using CodeBase;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class PatientPaymentPage : PritaVia.Base.PageBase
   {
      ///<summary>Builds one row of the pay split list: a caption, the patient the split is for and the split amount.</summary>
      private View LoadPaySplitTemplate()
      {
         Grid grid=new Grid();
         grid.Padding=new Thickness(15);
         // Five equal star columns with labels only in columns 0, 2 and 4, so columns 1 and 3 act
         // as empty spacers and each label gets one fifth of the width.
         for(int i=0;i<5;i++) {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
         }
         // Looked up once and shared by all three labels; if neither the page nor the application
         // defines the key, the application dictionary indexer throws.
         Color colorLabelDark=GetResourceColor("colorLabelDark");
         double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
         Label labelPaidFor=new Label();
         labelPaidFor.Text="Paid For:";
         labelPaidFor.LineBreakMode=LineBreakMode.TailTruncation;
         labelPaidFor.FontAttributes=FontAttributes.Bold;
         labelPaidFor.FontSize=fontSizeMedium;
         labelPaidFor.VerticalTextAlignment=TextAlignment.Center;
         labelPaidFor.HorizontalTextAlignment=TextAlignment.Center;
         labelPaidFor.HorizontalOptions=LayoutOptions.FillAndExpand;
         Grid.SetColumn(labelPaidFor,0);
         labelPaidFor.TextColor=colorLabelDark;
         grid.Children.Add(labelPaidFor);
         Label labelPatName=new Label();
         // No source is given, so the path resolves against whatever binding context the list
         // assigns to each row.
         labelPatName.SetBinding(Label.TextProperty,"PatSplitDisplayName");
         labelPatName.FontAttributes=FontAttributes.Italic;
         labelPatName.FontSize=fontSizeMedium;
         labelPatName.VerticalTextAlignment=TextAlignment.Center;
         labelPatName.HorizontalTextAlignment=TextAlignment.Center;
         labelPatName.HorizontalOptions=LayoutOptions.FillAndExpand;
         Grid.SetColumn(labelPatName,2);
         labelPatName.TextColor=colorLabelDark;
         grid.Children.Add(labelPatName);
         Label labelAmount=new Label();
         // The currency format follows the current culture, so a value of 12.5 shows as "$12.50"
         // under en-US.
         labelAmount.SetBinding(Label.TextProperty,"SplitAmt",stringFormat:"{0:C}");
         labelAmount.Padding=new Thickness(0,0,15,0);
         labelAmount.FontAttributes=FontAttributes.Italic;
         labelAmount.FontSize=fontSizeMedium;
         labelAmount.HorizontalTextAlignment=TextAlignment.End;
         labelAmount.VerticalTextAlignment=TextAlignment.Center;
         labelAmount.HorizontalOptions=LayoutOptions.FillAndExpand;
         Grid.SetColumn(labelAmount,4);
         labelAmount.TextColor=colorLabelDark;
         grid.Children.Add(labelAmount);
         return grid;
      }

      ///<summary>Looks up a color resource on this page first, then on the application.</summary>
      private Color GetResourceColor(string key)
      {
         // A page-level entry overrides an application-level one with the same key.
         if(Resources!=null && Resources.TryGetValue(key,out object valuePage)) {
            // The cast throws if the stored resource is not a Color.
            return (Color)valuePage;
         }
         return (Color)Application.Current.Resources[key];
      }
   }
}
