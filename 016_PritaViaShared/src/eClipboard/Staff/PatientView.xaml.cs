/*
 * Builds the Xamarin.Forms row template for an appointment list in code and resolves its colors
 * and date converter through a two-level resource lookup. Each row is a one-row grid. A
 * fixed-width date label sits on the left, and a label on the right combines the bound procedure
 * description and note. GetTemplateResource checks the view's resources before the application's.
 */
using System;
using System.Xml.Serialization;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PritaVia.Base;
using PritaVia.Shared;
using WeldaNex;
using WeldaNex.FileIO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PatientView : ContentViewBase {
		///<summary>Builds the row template for an appointment: its date on the left, its procedures and note on the right.</summary>
		private DataTemplate CreateAppointmentItemTemplate() {
			// The factory lambda runs each time the list creates a row, so each resource lookup
			// below is repeated for every new row, not done once.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// The date column is fixed at 125 units, and the star column takes all remaining
				// width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				Label labelDate=new Label {
					TextColor=(Color)GetTemplateResource("colorLabelDark"),
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					VerticalOptions=LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment=TextAlignment.Start,
					VerticalTextAlignment=TextAlignment.Center,
				};
				// The path "." binds to the whole item, so the converter gets the appointment
				// object itself rather than one property.
				labelDate.SetBinding(Label.TextProperty,new Binding(".",converter:(IValueConverter)GetTemplateResource("ApptDateTimeConverter")));
				Grid.SetRow(labelDate,0);
				Grid.SetColumn(labelDate,0);
				grid.Children.Add(labelDate);
				Label labelProcedures=new Label {
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					VerticalOptions=LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment=TextAlignment.Start,
					TextColor=(Color)GetTemplateResource("colorLabelDark"),
					VerticalTextAlignment=TextAlignment.Center,
				};
				Grid.SetRow(labelProcedures,0);
				Grid.SetColumn(labelProcedures,1);
				// This label has no binding of its own. Its text is built from three spans, and
				// the literal newline span puts the note on the line below the description.
				FormattedString formattedString=new FormattedString();
				Span spanDescription=new Span();
				spanDescription.SetBinding(Span.TextProperty,"ProcedureDescription");
				formattedString.Spans.Add(spanDescription);
				formattedString.Spans.Add(new Span { Text="\n" });
				Span spanNote=new Span();
				spanNote.SetBinding(Span.TextProperty,"Note");
				formattedString.Spans.Add(spanNote);
				labelProcedures.FormattedText=formattedString;
				grid.Children.Add(labelProcedures);
				return grid;
			});
		}

		///<summary>Looks up a resource on this view first, then on the application.</summary>
		private object GetTemplateResource(string key) {
			// A key found on this view wins over the same key in the application's resources.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// Callers cast this result directly.
			return null;
		}
	}
}
