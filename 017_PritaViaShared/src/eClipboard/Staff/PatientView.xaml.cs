/*
 * Builds, in code, the row template for a staff-facing appointment list, and finds the colors and
 * converter it needs through a two-level resource lookup. The template's factory runs each time a
 * row is created, so every row gets its own grid, labels and spans. Styling comes from
 * GetStaticResource, which checks this view's resources before the application's.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase
	{
		///<summary>Builds the row layout for one appointment: date and time on the left, procedures and note on the right.</summary>
		private DataTemplate CreateAppointmentItemTemplate()
		{
			return new DataTemplate(() =>
			{
				Grid grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The fixed 125-unit first column keeps the date and time aligned across rows,
				// while the star column takes whatever width remains.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				// The key "colorLabelDark" must resolve, because casting a null result to the
				// Color value type throws.
				Label labelDateTime = new Label
				{
					TextColor = (Color)GetStaticResource("colorLabelDark"),
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
				};
				// The path "." passes the whole appointment item to the converter, so it can
				// format the date and time from several properties of the item.
				labelDateTime.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)GetStaticResource("ApptDateTimeConverter")));
				Grid.SetRow(labelDateTime, 0);
				Grid.SetColumn(labelDateTime, 0);
				grid.Children.Add(labelDateTime);
				Label labelDescription = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = (Color)GetStaticResource("colorLabelDark"),
					VerticalTextAlignment = TextAlignment.Center,
				};
				FormattedString formattedString = new FormattedString();
				Span spanProcedures = new Span();
				spanProcedures.SetBinding(Span.TextProperty, new Binding("ProcedureDescription"));
				formattedString.Spans.Add(spanProcedures);
				// The literal newline span puts the note on its own line under the procedures,
				// inside one label.
				formattedString.Spans.Add(new Span { Text = "\n" });
				Span spanNote = new Span();
				spanNote.SetBinding(Span.TextProperty, new Binding("Note"));
				formattedString.Spans.Add(spanNote);
				labelDescription.FormattedText = formattedString;
				Grid.SetRow(labelDescription, 0);
				Grid.SetColumn(labelDescription, 1);
				grid.Children.Add(labelDescription);
				return grid;
			});
		}

		///<summary>Looks up a resource in this view's resources first, then in the application's resources.</summary>
		private object GetStaticResource(string key)
		{
			object value;
			// View-level resources take precedence, so a key defined in both places resolves to
			// this view's value.
			if(Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			if(Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// Returns null when neither dictionary holds the key, and callers cast the result
			// directly.
			return null;
		}
	}
}
