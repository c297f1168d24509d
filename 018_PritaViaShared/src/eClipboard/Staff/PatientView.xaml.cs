/*
 * Builds the row template for a patient's appointment list: a two-column grid with the whole
 * appointment, formatted by a converter, on the left and procedures stacked above the note on the
 * right. Colors and the converter come from a lookup that prefers this view's resources over the
 * application's.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {

	public partial class PatientView : ContentViewBase {

		///<summary>Row layout for an appointment: date and time on the left, procedures and note on the right.</summary>
		private DataTemplate CreateApptTemplate() {
			// The factory runs once per row, so each row gets its own grid, labels and spans,
			// bound to that row's item.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// A fixed 125-unit width keeps dates aligned across rows, and the star column
				// takes the rest.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				Label labelDateTime=new Label();
				Grid.SetRow(labelDateTime,0);
				Grid.SetColumn(labelDateTime,0);
				// Path "." hands the whole appointment object to the converter, not a single
				// property.
				labelDateTime.SetBinding(Label.TextProperty,new Binding(".",converter:(IValueConverter)GetResource("ApptDateTimeConverter")));
				// Casting a null lookup result to Color throws, so "colorLabel" must exist in one
				// of the two dictionaries.
				labelDateTime.TextColor=(Color)GetResource("colorLabel");
				labelDateTime.FontSize=fontSizeMedium;
				labelDateTime.VerticalOptions=LayoutOptions.CenterAndExpand;
				labelDateTime.HorizontalTextAlignment=TextAlignment.Start;
				labelDateTime.VerticalTextAlignment=TextAlignment.Center;
				grid.Children.Add(labelDateTime);
				Label labelDetails=new Label();
				Grid.SetRow(labelDetails,0);
				Grid.SetColumn(labelDetails,1);
				labelDetails.FontSize=fontSizeMedium;
				labelDetails.VerticalOptions=LayoutOptions.CenterAndExpand;
				labelDetails.HorizontalTextAlignment=TextAlignment.Start;
				labelDetails.TextColor=(Color)GetResource("colorLabel");
				labelDetails.VerticalTextAlignment=TextAlignment.Center;
				FormattedString formattedString=new FormattedString();
				Span spanProcedures=new Span();
				spanProcedures.SetBinding(Span.TextProperty,"ProcedureDescription");
				formattedString.Spans.Add(spanProcedures);
				// The newline span keeps the note on its own line, even when the note is empty.
				formattedString.Spans.Add(new Span { Text="\n" });
				Span spanNote=new Span();
				spanNote.SetBinding(Span.TextProperty,"Note");
				formattedString.Spans.Add(spanNote);
				labelDetails.FormattedText=formattedString;
				grid.Children.Add(labelDetails);
				return grid;
			});
		}

		///<summary>Looks a resource up in this view first, then in the application.</summary>
		private object GetResource(string key) {
			// A key in this view's resources shadows the same key in the application's resources.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// Casting null to IValueConverter gives null, so a missing converter key leaves the
			// binding with no converter.
			return null;
		}

	}

}
