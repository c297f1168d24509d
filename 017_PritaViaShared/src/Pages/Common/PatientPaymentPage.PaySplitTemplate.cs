/*
 * Builds the row template for a list of payment splits. Each row is a grid of three equal columns:
 * a bold "Paid For:" caption, the patient display name, and the split amount as currency. Label
 * colors come from GetResourceColor, which checks this page's resources before the application's.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		///<summary>Row template that shows who a payment split was paid for and the split amount.</summary>
		private DataTemplate CreatePaySplitTemplate() {
			// The factory runs once for each row created, so every row gets its own grid and
			// labels, and it repeats the color lookup.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				// Phones get no padding; other idioms get 15 on every side.
				grid.Padding=(Device.Idiom==TargetIdiom.Phone) ? new Thickness(0) : new Thickness(15);
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				Color colorLabelDark=GetResourceColor("colorLabelDark");
				double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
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
				// The path resolves against the row's BindingContext, so each split item needs a
				// PatSplitDisplayName property.
				labelPatName.SetBinding(Label.TextProperty,"PatSplitDisplayName");
				Grid.SetColumn(labelPatName,1);
				grid.Children.Add(labelPatName);
				// The right padding of 15 keeps the end-aligned amount off the row edge.
				Label labelSplitAmt=new Label {
					Padding=new Thickness(0,0,15,0),
					FontAttributes=FontAttributes.Italic,
					FontSize=fontSizeMedium,
					HorizontalTextAlignment=TextAlignment.End,
					VerticalTextAlignment=TextAlignment.Center,
					HorizontalOptions=LayoutOptions.FillAndExpand,
					TextColor=colorLabelDark
				};
				// "{0:C}" uses the current culture, so 12.5 shows as $12.50 under en-US.
				labelSplitAmt.SetBinding(Label.TextProperty,"SplitAmt",stringFormat:"{0:C}");
				Grid.SetColumn(labelSplitAmt,2);
				grid.Children.Add(labelSplitAmt);
				return grid;
			});
		}

		///<summary>Looks up a color resource on this page first, then in the application resources.</summary>
		private Color GetResourceColor(string key) {
			// Resources can be null on a page, so that is checked before the lookup; a key found
			// on the page overrides the application's entry.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return (Color)value;
			}
			// The application dictionary's indexer throws when the key is missing there.
			return (Color)Application.Current.Resources[key];
		}
	}
}
