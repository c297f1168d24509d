/*
 * Builds a three-column row for a pay split list: a fixed bold caption, the patient name bound to
 * PatSplitDisplayName and the amount bound to SplitAmt as currency. The bindings have no explicit
 * source, so they resolve against whatever binding context the returned view gets. Each label
 * takes its color from a "colorLabel" resource, checked on the page first and then on the
 * application.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage {
		///<summary>Builds one row of the pay split list: a caption, the patient the split is for and the split amount.</summary>
		private View LoadPaySplitTemplate() {
			Grid grid=new Grid();
			// Rows have no padding on phones and 15 on every other idiom.
			grid.Padding=Device.Idiom==TargetIdiom.Phone ? new Thickness(0) : new Thickness(15);
			// Three equal star columns each take a third of the row width.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			Label labelPaidFor=new Label();
			labelPaidFor.Text="Paid For:";
			// A narrow column truncates the caption at its end instead of wrapping it.
			labelPaidFor.LineBreakMode=LineBreakMode.TailTruncation;
			labelPaidFor.FontAttributes=FontAttributes.Bold;
			labelPaidFor.FontSize=fontSizeMedium;
			labelPaidFor.VerticalTextAlignment=TextAlignment.Center;
			labelPaidFor.HorizontalTextAlignment=TextAlignment.Center;
			labelPaidFor.HorizontalOptions=LayoutOptions.FillAndExpand;
			Grid.SetColumn(labelPaidFor,0);
			labelPaidFor.TextColor=GetLabelColor();
			grid.Children.Add(labelPaidFor);
			Label labelPatient=new Label();
			labelPatient.SetBinding(Label.TextProperty,new Binding("PatSplitDisplayName"));
			labelPatient.FontAttributes=FontAttributes.Italic;
			labelPatient.FontSize=fontSizeMedium;
			labelPatient.VerticalTextAlignment=TextAlignment.Center;
			labelPatient.HorizontalTextAlignment=TextAlignment.Center;
			labelPatient.HorizontalOptions=LayoutOptions.FillAndExpand;
			Grid.SetColumn(labelPatient,1);
			labelPatient.TextColor=GetLabelColor();
			grid.Children.Add(labelPatient);
			Label labelAmount=new Label();
			// The C format follows the current culture, so 25.5 shows as "$25.50" under en-US.
			labelAmount.SetBinding(Label.TextProperty,new Binding("SplitAmt",stringFormat:"{0:C}"));
			labelAmount.Padding=new Thickness(0,0,15,0);
			labelAmount.FontAttributes=FontAttributes.Italic;
			labelAmount.FontSize=fontSizeMedium;
			labelAmount.HorizontalTextAlignment=TextAlignment.End;
			labelAmount.VerticalTextAlignment=TextAlignment.Center;
			labelAmount.HorizontalOptions=LayoutOptions.FillAndExpand;
			Grid.SetColumn(labelAmount,2);
			labelAmount.TextColor=GetLabelColor();
			grid.Children.Add(labelAmount);
			return grid;
		}

		///<summary>Looks up the shared label color, first in this page's resources and then in the application's.</summary>
		private Color GetLabelColor() {
			// Page resources can hold a local "colorLabel" that takes precedence over the
			// application's.
			if(Resources!=null && Resources.TryGetValue("colorLabel",out object value)) {
				return (Color)value;
			}
			// The indexer throws if the application has no such key, and the cast throws if the
			// value is not a Color.
			return (Color)Application.Current.Resources["colorLabel"];
		}
	}
}
