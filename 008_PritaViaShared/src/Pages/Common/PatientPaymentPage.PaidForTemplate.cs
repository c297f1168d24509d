/*
 * Builds the row template for a list of payment splits and resolves the colours its labels use.
 * Each row is a five-column grid: a bold "Paid For:" caption, the patient name and the split
 * amount as currency. Colour lookup checks the page's own resources first, then the application's.
 * The constructor loads the page's XAML through InitializeComponent.
 */
using PritaVia.Base;

using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PatientPaymentPage : PageBase
  {
    public PatientPaymentPage() : base("")
    {
      InitializeComponent();
    }

    ///<summary>Row template for a payment split: "Paid For:", the patient's name and the split amount.</summary>
    private DataTemplate CreatePaidForTemplate()
    {
      // The factory runs once for each row, so every row gets its own grid and labels, and the
      // bindings resolve against that row's item.
      return new DataTemplate(() =>
      {
        Grid grid = new Grid
        {
          Padding = new Thickness(15)
        };
        // Five equal star columns split the width into fifths; only columns 0, 2 and 4 hold
        // labels, so 1 and 3 act as spacers.
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

        Label labelPaidFor = new Label
        {
          Text = "Paid For:",
          LineBreakMode = LineBreakMode.TailTruncation,
          FontAttributes = FontAttributes.Bold,
          FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
          VerticalTextAlignment = TextAlignment.Center,
          HorizontalTextAlignment = TextAlignment.Center,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          TextColor = GetColorResource("colorLabelDark")
        };
        Grid.SetColumn(labelPaidFor, 0);
        grid.Children.Add(labelPaidFor);

        Label labelPatient = new Label
        {
          FontAttributes = FontAttributes.Italic,
          FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
          VerticalTextAlignment = TextAlignment.Center,
          HorizontalTextAlignment = TextAlignment.Center,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          TextColor = GetColorResource("colorLabelDark")
        };
        labelPatient.SetBinding(Label.TextProperty, new Binding("PatSplitDisplayName"));
        Grid.SetColumn(labelPatient, 2);
        grid.Children.Add(labelPatient);

        // The right padding of 15 adds to the grid's own padding, keeping the end-aligned amount
        // away from the row edge.
        Label labelAmount = new Label
        {
          Padding = new Thickness(0, 0, 15, 0),
          FontAttributes = FontAttributes.Italic,
          FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
          HorizontalTextAlignment = TextAlignment.End,
          VerticalTextAlignment = TextAlignment.Center,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          TextColor = GetColorResource("colorLabelDark")
        };
        // "{0:C}" formats by the current culture, so 12.5 shows as "$12.50" under en-US.
        labelAmount.SetBinding(Label.TextProperty, new Binding("SplitAmt", stringFormat: "{0:C}"));
        Grid.SetColumn(labelAmount, 4);
        grid.Children.Add(labelAmount);

        return grid;
      });
    }

    private Color GetColorResource(string key)
    {
      // Checking the page dictionary first lets a page-level key override the application one; a
      // value that is not a Color makes the cast throw.
      if(Resources != null && Resources.TryGetValue(key, out object value))
      {
        return (Color)value;
      }
      return (Color)Application.Current.Resources[key];
    }
  }
}
