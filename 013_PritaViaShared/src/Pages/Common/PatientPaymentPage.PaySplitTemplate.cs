/*
 * Builds the row template for a list of payment splits. Each row is a three-column grid holding a
 * fixed "Paid For:" caption, the item's display name and its amount shown as currency. Padding is
 * zero on phones and 15 on other idioms.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage  {
		private DataTemplate CreatePaySplitTemplate () {
			// The factory lambda runs once for each row, so every row gets its own grid and
			// labels, and their bindings resolve against that row's item.
			return new DataTemplate (() => {
				//grid
				Grid grid = new Grid {
					Padding = new OnIdiom<Thickness> {
						Phone = new Thickness (0),
						Default = new Thickness (15)
					},
					ColumnDefinitions = {
						new ColumnDefinition {
							// Three star columns of weight 1 split the width into thirds, so a
							// 300-unit row gives each column 100.
							Width = new GridLength (1, GridUnitType.Star)
						},
						new ColumnDefinition {
							Width = new GridLength (1, GridUnitType.Star)
						},
						new ColumnDefinition {
							Width = new GridLength (1, GridUnitType.Star)
						}
					}
				};

				//payfor label
				Label PayForLabel = new Label {
					Text = "Paid For:",
					LineBreakMode = LineBreakMode.TailTruncation,
					FontAttributes = FontAttributes.Bold,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor= (Color)Application.Current.Resources["colorLabelDark"]
				};
				Grid.SetColumn (PayForLabel, 0);
				grid.Children.Add (PayForLabel);

				//for label
				Label ForLabel = new Label {
					FontAttributes = FontAttributes.Italic,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = (Color)Application.Current.Resources["colorLabelDark"]
				};
				// The path is only looked up at runtime, so a misspelled name leaves the label
				// empty.
				ForLabel.SetBinding (Label.TextProperty, "PatSplitDisplayName");
				Grid.SetColumn (ForLabel, 1);
				grid.Children.Add (ForLabel);

				//amount label
				Label AmountLabel = new Label {
					Padding=new Thickness(0,0,15,0),
					FontAttributes = FontAttributes.Italic,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = (Color)Application.Current.Resources["colorLabelDark"]
				};
				// The C format uses the current culture, so 12.5 shows as $12.50 under en-US.
				AmountLabel.SetBinding (Label.TextProperty, new Binding {
					StringFormat ="{0:C}",
					Path = "SplitAmt"
				});
				Grid.SetColumn (AmountLabel, 2);
				grid.Children.Add (AmountLabel);

				return grid;
			});
		}
	}
}
