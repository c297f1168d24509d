/*
 * Builds the row layout for a payment schedule list. CreateScheduleRowTemplate returns a
 * DataTemplate whose factory creates a six-column grid for each row, with a date label in the
 * first column and AddAmountLabel filling the other five with bound, right-aligned labels. The
 * grid's dark background shows through the column spacing as lines between the white cells.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Newtonsoft.Json;
using PritaVia.Base.Components;
using PritaVia.Base.AppCore.CoreSQLite;
using PritaVia.Base.Utilities;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleSchedulePage : PageBase
	{
		///<summary>Builds the row template for the schedule list: one cell per charge with six equal columns.</summary>
		private DataTemplate CreateScheduleRowTemplate()
		{
			// The factory runs for each realized row, so every cell gets its own grid and labels
			// rather than sharing views.
			return new DataTemplate(() =>
			{
				Grid grid = new Grid
				{
					ColumnSpacing = 2,
					BackgroundColor = Color.DarkSlateGray,
					Padding = new Thickness(0),
					Margin = new Thickness(3, 0, 3, 0),
				};
				for (int i = 0; i < 6; i++)
				{
					// Equal star weights give each column one sixth of the row width.
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				}
				Label labelChargeDate = new Label { BackgroundColor = Color.White };
				Grid.SetColumn(labelChargeDate, 0);
				labelChargeDate.SetBinding(Label.TextProperty, "ChargeDateDisplayString");
				grid.Children.Add(labelChargeDate);
				AddAmountLabel(grid, 1, "Principal", "{0:C}");
				AddAmountLabel(grid, 2, "Interest", "{0:C}");
				// Passing a null format shows the bound due text as it is, unlike the currency
				// columns.
				AddAmountLabel(grid, 3, "DueDisplayString", null);
				AddAmountLabel(grid, 4, "Payment", "{0:C}");
				AddAmountLabel(grid, 5, "Balance", "{0:C}");
				return new ViewCell
				{
					Height = 25,
					View = grid,
				};
			});
		}

		///<summary>Adds a right-aligned, vertically centered label bound to the given path in the given column.</summary>
		private static void AddAmountLabel(Grid grid, int column, string path, string stringFormat)
		{
			Label label = new Label
			{
				BackgroundColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.End,
			};
			Grid.SetColumn(label, column);
			// With "{0:C}", a value of 1234.5 displays as $1,234.50 under the en-US culture.
			label.SetBinding(Label.TextProperty, path, BindingMode.Default, null, stringFormat);
			grid.Children.Add(label);
		}
	}
}
