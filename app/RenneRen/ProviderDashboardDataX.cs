using System;

namespace RenneRen {
	///<summary>A provider's production against the goal, for the clinician home page's rings: gross production and scheduled hours for today, this week and this month, and the hourly goal. Refreshed from the server when older than an hour.</summary>
	public class ProviderDashboardDataX : XamModel {
		public double HourlyGoal { get; set; }
		public double DailyGrossProduction { get; set; }
		public double WeeklyGrossProduction { get; set; }
		public double MonthlyGrossProduction { get; set; }
		public double HoursToday { get; set; }
		public double HoursThisWeek { get; set; }
		public double HoursThisMonth { get; set; }
		public DateTime DateTimeLastUpdated { get; set; }
	}
}
