// Stands in for the maker's CodeBase library (not available): DateTimeExtensions, date helpers. The callers reach it
// through the namespace PritaVia.Base.
using System;

namespace PritaVia.Base {
	public static class DateTimeExtensions {
		///<summary>The later of the two.</summary>
		public static DateTime Max(DateTime date1, DateTime date2) {
			return date1 > date2 ? date1 : date2;
		}

		///<summary>The whole years from birthdate to today, e.g. 30 for someone born 30 years ago tomorrow is 29.</summary>
		public static int GetAge(this DateTime birthdate) {
			DateTime today = DateTime.Today;
			int age = today.Year - birthdate.Year;
			if(birthdate.Date > today.AddYears(-age)) {
				age--;
			}
			return age;
		}
	}
}
