/*
 * Builds the row layout for a vitals list: a 30-unit-high cell holding a grid of six equal
 * columns. Each column holds a padded label bound to one property of the object that becomes the
 * cell's binding context: date, pulse, height, weight, blood pressure and BMI. The grid's
 * primary-colour background shows through the 2-unit column spacing, so the light labels appear
 * separated by thin lines.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class MedicalInfoPage : PageBase
	{
		/// <summary>
		/// The cell is returned typed as object, and its bindings resolve against a row's item only
		/// once that item is set as the binding context.
		/// </summary>
		object LoadDataTemplate()
		{
			var viewCell = new ViewCell() { Height=30 };
			// Both colour lookups use the resource indexer, so a missing "colorPrimary" or
			// "colorLight" key throws while the template is being built.
			var grid = new Grid() { ColumnSpacing = 2, BackgroundColor = (Color) Application.Current.Resources["colorPrimary"],Padding=0,RowSpacing=0,Margin=0, };
			// Star widths of 1 give each of the six columns one sixth of the width left after
			// spacing.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			{
				var l = new Label()
				{
					BackgroundColor = (Color)Application.Current.Resources["colorLight"],
					Padding=3,
				};
				l.SetBinding(Label.TextProperty, new Binding("DateTaken"));
				grid.Children.Add(l);
				Grid.SetColumn(l, 0);
				l.HorizontalTextAlignment = TextAlignment.Start;
			}
			{
				var l = new Label()
				{
					BackgroundColor = (Color)Application.Current.Resources["colorLight"],
					Padding = 3,
				};
				// The format appends a unit, so a Pulse of 72 displays as "72 bpm".
				l.SetBinding(Label.TextProperty, new Binding("Pulse",stringFormat: "{0} bpm"));
				grid.Children.Add(l);
				Grid.SetColumn(l, 1);
				l.HorizontalTextAlignment = TextAlignment.Start;
			}
			{
				var l = new Label()
				{
					BackgroundColor = (Color)Application.Current.Resources["colorLight"],
					Padding = 3,
				};
				l.SetBinding(Label.TextProperty, new Binding("Height",stringFormat: "{0} in."));
				grid.Children.Add(l);
				Grid.SetColumn(l, 2);
				l.HorizontalTextAlignment = TextAlignment.Start;
			}
			{
				var l = new Label()
				{
					BackgroundColor = (Color)Application.Current.Resources["colorLight"],
					Padding = 3,
				};
				l.SetBinding(Label.TextProperty, new Binding("Weight",stringFormat: "{0} lbs."));
				grid.Children.Add(l);
				Grid.SetColumn(l, 3);
				l.HorizontalTextAlignment = TextAlignment.Start;
			}
			{
				var l = new Label()
				{
					BackgroundColor = (Color)Application.Current.Resources["colorLight"],
					Padding = 3,
				};
				// Systolic and diastolic are bound as separate spans around a fixed "/", so 120
				// and 80 render as "120/80" in one label.
				var spanSystolic = new Span();
				spanSystolic.SetBinding(Span.TextProperty, new Binding("BpSystolic",stringFormat: "{0}"));
				var spanDiastolic = new Span();
				spanDiastolic.SetBinding(Span.TextProperty, new Binding("BpDiastolic",stringFormat: "{0}"));
				l.FormattedText = new FormattedString { Spans = { spanSystolic,
				new Span { Text="/"},
				spanDiastolic } };
				grid.Children.Add(l);
				Grid.SetColumn(l, 4);
				l.HorizontalTextAlignment = TextAlignment.Start;
			}
			{
				var l = new Label()
				{
					BackgroundColor = (Color)Application.Current.Resources["colorLight"],
					Padding = 3,
				};
				// BMI has no format string, so it shows exactly as the bound value converts to
				// text.
				l.SetBinding(Label.TextProperty, new Binding("BMI"));
				grid.Children.Add(l);
				Grid.SetColumn(l, 5);
				l.HorizontalTextAlignment = TextAlignment.Start;
			}
			viewCell.View = grid;
			return viewCell;
		}
	}
}
