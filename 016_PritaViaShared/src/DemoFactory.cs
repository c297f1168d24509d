/*
 * Produces random dates, birth dates, colors and booleans for demo data. It shares one Random and
 * a color list that is built once from the static colors declared on System.Drawing.Color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace PritaVia.Shared
{
	public class DemoFactory
	{
		public static Random Rand = new Random();
        private static List<Color> _colors = new List<Color>();

        static DemoFactory()
        {
            // Reflects over the public static properties of Color and casts each one, then sorts
            // them by their text so the list order is stable between runs.
            _colors = typeof(System.Drawing.Color)
                        .GetProperties(BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.Public)
                        .Select(c => (Color)c.GetValue(null)).OrderBy(x => x.ToString()).ToList();
        }

        public static DateTime GetRandDateTime(int daysBack = 0, int daysForward = 0)
        {
            DateTime retVal = DateTime.Today;
            // The upper bound of Next is exclusive. With daysBack 3 and daysForward 2 this gives
            // an offset from -3 to 2 days. With daysForward 0 the range is -daysBack to -1, and
            // Next(0,0) returns 0.
            retVal = retVal.AddDays(Rand.Next(-daysBack, daysForward <= 0 ? 0 : daysForward + 1));
            // Adds a whole hour from 8 to 17 plus a random fraction, so the time falls between
            // 8:00 and just before 18:00.
            return retVal.AddHours(Rand.Next(8, 18) + Rand.NextDouble());
		}

        public static DateTime GetRandBirthDate() {
            DateTime retVal = DateTime.Today;
            // Next(-70,-5) subtracts 6 to 70 years, and the day offset then adds up to 364 more
            // days.
            retVal = retVal.AddYears(Rand.Next(-70, -5));
            return retVal.AddDays(Rand.Next(0, 365));
        }

        public static Color GetRandColor()
        {
            return _colors[Rand.Next(0, _colors.Count)];
        }

        public static bool GetRandBool(int percentChanceOfTrue = 50)
        {
            // Next(0,100) gives 0 to 99, so the default 50 is true for 50 of 100 values. A value
            // of 100 or more is always true, and 0 or less is never true.
            return Rand.Next(0, 100) < percentChanceOfTrue;
        }
    }
}
