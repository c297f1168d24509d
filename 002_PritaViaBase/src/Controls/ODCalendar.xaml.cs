/*
 * Shows one month as a grid of day buttons and tracks a selected Date. OnDateChanged refreshes the
 * grid: cells before the month's first weekday and past its last day are hidden, the rest are
 * numbered from 1, and the selected day gets a black border. Clicking a numbered button sets Date
 * to that day and runs DayButtonClick with it.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ODCalendar : ContentViewBase
	{
		#region Date Property

		/// <summary>
		/// Publically access the value of the Date dependency property.
		/// </summary>
		public DateTime Date
		{
			get { return ( DateTime )GetValue( DateProperty ); }
			set { SetValue( DateProperty, value ); }
		}

		#endregion

		#region DayButtonClick

		public IAsyncCommand<DateTime> DayButtonClick
		{
			get { return ( IAsyncCommand<DateTime> )GetValue( DayButtonClickProperty ); }
			set { SetValue( DayButtonClickProperty, value ); }
		}

		#endregion

		private int DaysInMonth => System.DateTime.DaysInMonth( Date.Year, Date.Month );

		public ODCalendar()
		{
			InitializeComponent();
		}

		private static void OnDateChanged( BindableObject bindable, object oldValue, object newValue )
		{
			if ( ! (bindable is ODCalendar calendar && newValue is DateTime date) )
				return;

			calendar.RefreshDayButtons();
		}

		private void RefreshDayButtons( bool doHighlightToday = true )
		{
			int dayNumberLabel = 1;
			DayOfWeek dayOfWeekFirst = new DateTime( Date.Year, Date.Month, 1 ).DayOfWeek;
			// Walks from Sunday, one hidden cell per step, until the month's first weekday; a
			// month starting on Wednesday hides its first three buttons.
			DayOfWeek dayOfWeekCur = DayOfWeek.Sunday;

			_rootGrid.Children.Where( x => x is Button ).Select( x => x as Button ).ToList().ForEach( button =>
			{
				// hide any days not in the current month
				bool offDays = dayOfWeekCur != dayOfWeekFirst
								&& dayNumberLabel == 1;
				// In a 28-day February, the buttons after the one labelled 28 are all hidden.
				bool offDaysAfter = dayNumberLabel > DaysInMonth;

				if ( offDays || offDaysAfter )
				{
					if ( offDays )
						dayOfWeekCur++;

					button.IsVisible = false;
					button.Text = null;
					return;
				}

				// highlight the selected day
				if ( dayNumberLabel == Date.Day )
				{
					button.BorderColor = Color.Black;
					button.BorderWidth = 3;
				}
				else
				{
					button.BorderColor = Color.Transparent;
					button.BorderWidth = 0;
				}

				button.IsVisible = true;
				button.Text = dayNumberLabel.ToString();
				// Only shown cells advance the label.
				dayNumberLabel++;
			} );
		}

		private void DayButtonClicked( object sender, EventArgs args )
		{
			// Hidden buttons have null Text, so clicks on them fail to parse and are ignored.
			if ( !( sender is Button buttonClicked && int.TryParse( buttonClicked.Text, out int day ) ) )
				return;

			Date = new DateTime( Date.Year, Date.Month, day );

			buttonClicked.BorderColor = Color.Black;
			buttonClicked.BorderWidth = 3;
			_rootGrid.Children.Where( x => ( x is Button b && !( b == buttonClicked ) ) ).Select( x => x as Button ).ToList().ForEach( button =>
			{
				button.BorderColor = Color.Transparent;
				button.BorderWidth = 0;
			} );
			// The command is not awaited, so this handler returns before it finishes; a null
			// command is skipped.
			TaskEx.FireAndForget( async () =>
			{
				IAsyncCommand<DateTime> command = DayButtonClick;
				if ( command != null )
					await command.ExecuteAsync( Date );
			} );
		}
	}
}
