/*
 * Builds the row template for a list of payment splits: each row is a grid of three equal-width
 * columns holding a bold "Paid For:" caption, the patient's display name and the split amount as
 * currency. The name and amount are bound to properties of each row's item, so the template only
 * works with items that expose those properties.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		#region Controls

		#endregion

		#region Constructors

		#endregion

		#region Methods - Event Handlers

		#endregion

		#region Methods - Public

		#endregion

		#region Methods - Public
		
		#endregion

		#region Methods - Protected

		#endregion

		#region Methods - Private

		///<summary>Row template for a payment split: who it was paid for and the split amount.</summary>
		private DataTemplate CreatePaySplitTemplate()
		{
			// The factory lambda runs for each row that uses the template, so every row gets its
			// own grid and labels and no control is shared between rows.
			return new DataTemplate(() =>
			{
				Grid grid = new Grid();
				// Phones get no padding; every other idiom gets 15 on all sides.
				grid.Padding = Device.Idiom == TargetIdiom.Phone ? new Thickness(0) : new Thickness(15);
				// Three Star columns share the width evenly, e.g. 300 units of width gives 100 to
				// each column.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				// Read once and reused so all three labels use the same font size.
				double fontSizeMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				Label labelPaidFor = new Label
				{
					Text = "Paid For:",
					LineBreakMode = LineBreakMode.TailTruncation,
					FontAttributes = FontAttributes.Bold,
					FontSize = fontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				Grid.SetColumn(labelPaidFor, 0);
				// The resource indexer throws if "colorLabelDark" is missing from the application
				// resources.
				labelPaidFor.TextColor = (Color)Application.Current.Resources["colorLabelDark"];
				grid.Children.Add(labelPaidFor);
				Label labelPatName = new Label();
				// The path resolves against the row's item, its BindingContext, not against the
				// page.
				labelPatName.SetBinding(Label.TextProperty, "PatSplitDisplayName");
				labelPatName.FontAttributes = FontAttributes.Italic;
				labelPatName.FontSize = fontSizeMedium;
				labelPatName.VerticalTextAlignment = TextAlignment.Center;
				labelPatName.HorizontalTextAlignment = TextAlignment.Center;
				labelPatName.HorizontalOptions = LayoutOptions.FillAndExpand;
				Grid.SetColumn(labelPatName, 1);
				labelPatName.TextColor = (Color)Application.Current.Resources["colorLabelDark"];
				grid.Children.Add(labelPatName);
				Label labelSplitAmt = new Label();
				// "{0:C}" formats with the current culture's currency, e.g. 12.5 shows as $12.50
				// under en-US.
				labelSplitAmt.SetBinding(Label.TextProperty, "SplitAmt", stringFormat: "{0:C}");
				// Right padding keeps the end-aligned amount off the row's right edge.
				labelSplitAmt.Padding = new Thickness(0, 0, 15, 0);
				labelSplitAmt.FontAttributes = FontAttributes.Italic;
				labelSplitAmt.FontSize = fontSizeMedium;
				labelSplitAmt.HorizontalTextAlignment = TextAlignment.End;
				labelSplitAmt.VerticalTextAlignment = TextAlignment.Center;
				labelSplitAmt.HorizontalOptions = LayoutOptions.FillAndExpand;
				Grid.SetColumn(labelSplitAmt, 2);
				labelSplitAmt.TextColor = (Color)Application.Current.Resources["colorLabelDark"];
				grid.Children.Add(labelSplitAmt);
				return grid;
			});
		}

		#endregion
	}
}
