/*
 * Generates random demo values from one shared Random: dates near today within working hours,
 * birth dates, weighted booleans, and colors picked from a list the static constructor fills once
 * by reflection over the named color properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public class DemoFactory
	{
		public static Random Rand = new Random();
		static List<System.Drawing.Color> _colors = new List<System.Drawing.Color>();

		static DemoFactory()
		{
			_colors = typeof(System.Drawing.Color).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly)
				.Select(c => (System.Drawing.Color)c.GetValue(null, null))
				.OrderBy(x => x.ToString()).ToList();
		}

		public static DateTime GetRandDateTime(int daysBack = 0, int daysForward = 0)
		{
			var dateTime = DateTime.Today;
			// Next excludes its upper bound, so adding 1 makes daysForward itself reachable; e.g.
			// daysBack 2, daysForward 3 gives day offsets -2 through 3.
			dateTime = dateTime.AddDays(Rand.Next(-daysBack,(daysForward <= 0 ? 0 : daysForward + 1)));
			// Next(8,18) yields 8 to 17, plus a fraction, so times fall from 08:00 up to just
			// before 18:00.
			return dateTime.AddHours(Rand.Next(8,18) + Rand.NextDouble());
		}

		public static DateTime GetRandBirthDate()
		{
			var dateTime = DateTime.Today;
			dateTime = dateTime.AddYears(Rand.Next(-70, -5));
			return dateTime.AddDays(Rand.Next(0, 365));
		}

		public static System.Drawing.Color GetRandColor()
		{
			return _colors[Rand.Next(0, _colors.Count)];
		}

		public static bool GetRandBool(int percentChanceOfTrue = 50)
		{
			return (Rand.Next(0, 100) < percentChanceOfTrue);
		}
	}
}
