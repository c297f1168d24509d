/*
 * Builds in code the card for one payment-plan charge: a coloured date strip above a row of three
 * amount cells. LoadChargeTemplate assembles the card and calls CreateAmountCell once per amount
 * column. Both methods fetch colours, styles, a converter and a corner radius by key through
 * FindResource. The bindings read ChargeDate, DueDisplayString, Payment and AmtRemaining from
 * whatever binding context the card receives.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanModuleSummaryView : PritaVia.Base.ContentViewBase
    {
        ///<summary>Builds the card shown for one charge of the payment plan.</summary>
        private View LoadChargeTemplate()
        {
            Label labelDate=new Label();
            // The date is shown through the resource "ToShortDateConverter"; if that key is
            // absent, the converter passed is null.
            labelDate.SetBinding(Label.TextProperty,new Binding("ChargeDate",converter:(IValueConverter)FindResource("ToShortDateConverter")));
            // Only iOS and Android set a size, so any other platform keeps the label's default
            // font size.
            if(Device.RuntimePlatform==Device.iOS) {
                labelDate.FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label));
            }
            else if(Device.RuntimePlatform==Device.Android) {
                labelDate.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            }
            // Unboxing a null result to the Color struct throws, so each colour key used here must
            // exist in one of the searched dictionaries.
            labelDate.TextColor=(Color)FindResource("colorLight");
            labelDate.FontAttributes=FontAttributes.Bold;
            Frame frameDate=new Frame {
                BackgroundColor=(Color)FindResource("colorSecondary"),
                CornerRadius=0,
                Padding=new Thickness(3),
                VerticalOptions=LayoutOptions.Center,
                HasShadow=false,
                Content=labelDate,
            };
            Grid.SetRow(frameDate,0);
            Grid.SetColumn(frameDate,0);
            Grid.SetColumnSpan(frameDate,4);
            // The date frame sits inside a second frame of the same colour, so the strip gets 3
            // units of padding on both layers, 6 in total around the text.
            Frame frameHeader=new Frame {
                BackgroundColor=(Color)FindResource("colorSecondary"),
                Padding=new Thickness(3),
                Margin=new Thickness(0),
                CornerRadius=0,
                HasShadow=false,
                Content=frameDate,
            };
            Grid grid=new Grid {
                Margin=new Thickness(0),
                Padding=new Thickness(10),
                RowSpacing=10,
                ColumnSpacing=10,
            };
            grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            // Three equal star widths of 4 each give every column 4/12, one third, of the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
            // Amount Charged drops its left margin with (0,1,1,1), while the other cells get 1 on
            // every side. Its text comes preformatted, while the next two cells format numbers as
            // currency with "{0:C}" under the current culture.
            grid.Children.Add(CreateAmountCell(0,new Thickness(0,1,1,1),"Amount Charged",new Binding("DueDisplayString")));
            grid.Children.Add(CreateAmountCell(1,new Thickness(1),"Amount Paid",new Binding("Payment",stringFormat:"{0:C}")));
            grid.Children.Add(CreateAmountCell(2,new Thickness(1),"Amount Due",new Binding("AmtRemaining",stringFormat:"{0:C}")));
            StackLayout stackLayout=new StackLayout();
            stackLayout.Children.Add(frameHeader);
            stackLayout.Children.Add(grid);
            // Clipping to bounds keeps the square-cornered header inside the rounded outer frame;
            // the "cornerRadius" resource must hold a float or the cast throws.
            return new Frame {
                Margin=new Thickness(5),
                Padding=new Thickness(0),
                CornerRadius=(float)FindResource("cornerRadius"),
                IsClippedToBounds=true,
                Content=stackLayout,
            };
        }

        ///<summary>Builds one column of the charge card with a header and a bound value.</summary>
        private Frame CreateAmountCell(int column,Thickness margin,string header,Binding valueBinding)
        {
            Frame frame=new Frame();
            Grid.SetRow(frame,0);
            Grid.SetColumn(frame,column);
            // A missing "GridFrame" key yields a null Style, which leaves the frame unstyled.
            frame.Style=(Style)FindResource("GridFrame");
            StackLayout stackLayout=new StackLayout {
                BackgroundColor=Color.White,
                Margin=margin,
                Padding=new Thickness(0),
            };
            Label labelHeader=new Label {
                Text=header,
                Style=(Style)FindResource("GridHeaderLabel"),
            };
            stackLayout.Children.Add(labelHeader);
            Label labelValue=new Label();
            labelValue.SetBinding(Label.TextProperty,valueBinding);
            labelValue.TextColor=(Color)FindResource("colorLabel");
            labelValue.Padding=new Thickness(3);
            stackLayout.Children.Add(labelValue);
            frame.Content=stackLayout;
            return frame;
        }

        /// <summary>
        /// Searches this view's Resources first, then the application's, and returns null when
        /// neither has the key, leaving each caller's cast to decide whether that fails.
        /// </summary>
        private object FindResource(string key)
        {
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            return null;
        }
    }
}
