/*
 * Builds, in code, the visual for one prescription entry: a grid with one auto-height row, a start
 * date on the left and a drug description on the right. Colors and the date converter are looked
 * up by key through GetStaticResource, which searches this view's resources before the
 * application's.
 */
using PritaVia.Base;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class PatientView : ContentViewBase
	{
		public object LoadDataTemplate()
        {
			Grid grid = new Grid();
			RowDefinition row0 = new RowDefinition();
			row0.Height = GridLength.Auto;
			grid.RowDefinitions.Add(row0);
			ColumnDefinition col1 = new ColumnDefinition();
			// The left column stays 125 units wide whatever the text length; the star column takes
			// all remaining width.
			col1.Width = new GridLength(125);
			grid.ColumnDefinitions.Add(col1);
			ColumnDefinition col2 = new ColumnDefinition();
			col2.Width = GridLength.Star;
			grid.ColumnDefinitions.Add(col2);

			Label labelDateRange = new Label();
			Grid.SetRow(labelDateRange, 0);
			Grid.SetColumn(labelDateRange, 0);
			// Binds RxDateStart of the current binding context; if the converter key is not found,
			// the cast gives null and the binding shows the unconverted value.
			labelDateRange.SetBinding(Label.TextProperty, "RxDateStart", converter: (IValueConverter)GetStaticResource("ToShortDateConverter"));
			labelDateRange.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			// Unboxing to Color needs the key to resolve, since a null result would throw here.
			labelDateRange.TextColor = (Color)GetStaticResource("colorLabel");
			labelDateRange.HorizontalTextAlignment = TextAlignment.Start;
			labelDateRange.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(labelDateRange);

			Label detailLabel = new Label();
			Grid.SetRow(detailLabel, 0);
			Grid.SetColumn(detailLabel, 1);
			detailLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			detailLabel.TextColor = (Color)GetStaticResource("colorLabel");
			detailLabel.HorizontalTextAlignment = TextAlignment.Start;
			detailLabel.VerticalTextAlignment = TextAlignment.Center;
			// Three spans join into one line, for example "Amoxicillin, 30", from DrugName, a
			// literal separator and DispenseAmount.
			FormattedString formattedString = new FormattedString();
			Span span1 = new Span();
			span1.SetBinding(Span.TextProperty, "DrugName");
			span1.TextColor = (Color)GetStaticResource("colorLabel");
			formattedString.Spans.Add(span1);
			Span span2 = new Span();
			span2.Text = ", ";
			span2.TextColor = (Color)GetStaticResource("colorLabel");
			formattedString.Spans.Add(span2);
			Span span3 = new Span();
			span3.SetBinding(Span.TextProperty, "DispenseAmount");
			span3.TextColor = (Color)GetStaticResource("colorLabel");
			formattedString.Spans.Add(span3);
			detailLabel.FormattedText = formattedString;
			grid.Children.Add(detailLabel);

			return grid;
		}

		private object GetStaticResource(string key)
		{
			object value;
			// A key on this view wins over one with the same name at application level.
			if(Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			if(Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// Reached when neither dictionary holds the key.
			return null;
		}
	}
}
