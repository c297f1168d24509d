/*
 * Builds a three-column row showing a bold "Paid For:" caption, the patient's name and a
 * currency-formatted split amount. The two values come from bindings, so the row shows data only
 * once it is given a binding context such as a list item. Label colors come from page resources
 * first, then application resources.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common
{
    public partial class PatientPaymentPage : PageBase
    {
        ///<summary>Builds one "Paid For" row: caption, patient name and split amount.</summary>
        private Grid LoadPaidForTemplate()
        {
            Grid grid = new Grid();
            // Phones get no padding, while other idioms get 15 units on every side.
            grid.Padding = Device.Idiom == TargetIdiom.Phone ? new Thickness(0) : new Thickness(15);
            // Three star-width columns split the width evenly, one third each for caption, name
            // and amount.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The medium size is looked up once and shared by all three labels.
            double fontSizeMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            Color colorLabelDark = LookupColorResource("colorLabelDark");
            Label labelPaidFor = new Label
            {
                Text = "Paid For:",
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSizeMedium,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = colorLabelDark
            };
            Grid.SetColumn(labelPaidFor, 0);
            grid.Children.Add(labelPaidFor);
            Label labelPatName = new Label
            {
                FontAttributes = FontAttributes.Italic,
                FontSize = fontSizeMedium,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = colorLabelDark
            };
            // The binding path is resolved against the grid's inherited binding context, since no
            // source is set here.
            labelPatName.SetBinding(Label.TextProperty, "PatSplitDisplayName");
            Grid.SetColumn(labelPatName, 1);
            grid.Children.Add(labelPatName);
            Label labelSplitAmt = new Label
            {
                Padding = new Thickness(0, 0, 15, 0),
                FontAttributes = FontAttributes.Italic,
                FontSize = fontSizeMedium,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = colorLabelDark
            };
            // The "C" format uses the current culture's currency style, e.g. 12.5 shows as
            // "$12.50" under en-US.
            labelSplitAmt.SetBinding(Label.TextProperty, "SplitAmt", stringFormat: "{0:C}");
            Grid.SetColumn(labelSplitAmt, 2);
            grid.Children.Add(labelSplitAmt);
            return grid;
        }

        ///<summary>Looks a color up in the page's resources first, then in the application's.</summary>
        private Color LookupColorResource(string key)
        {
            // A key in the page's own dictionary overrides an application-level color with the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return (Color)value;
            }
            // Reached when the page has no resources or lacks the key.
            return (Color)Application.Current.Resources[key];
        }
    }
}
