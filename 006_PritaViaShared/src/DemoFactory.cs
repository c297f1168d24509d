/*
 * Static helpers that produce random demo data from one shared Random: dates near today, birth
 * dates, named colors and weighted booleans.
 */
using RenneRen;
using System.Linq;
using PritaVia.Base;

namespace PritaVia.Shared {
    public class DemoFactory {

        #region Methods - Helpers

        public static System.Random Rand = new System.Random();

        private static System.Collections.Generic.List<System.Drawing.Color> _colors = new System.Collections.Generic.List<System.Drawing.Color>();

        static DemoFactory() {
            // Gathers the public static properties declared on System.Drawing.Color, which are the
            // named colors, sorted by their text for indexing.
            _colors = typeof(System.Drawing.Color)
                .GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Select(c => (System.Drawing.Color)c.GetValue(null, null))
                .OrderBy(x=>x.ToString())
                .ToList()
                ;
        }

        public static System.DateTime GetRandDateTime(int daysBack = 0, int daysForward = 0) {
            System.DateTime dateTime = System.DateTime.Today;
            // Adds whole days in [-daysBack, daysForward] and then a time from 8.0 up to just
            // under 18.0 hours. For example, daysBack 2 and daysForward 3 gives days -2 to 3.
            dateTime = dateTime.AddDays(Rand.Next(-daysBack, (daysForward<=0 ? 0 : daysForward+1)));//+1 to make range inclusive
            return dateTime.AddHours(Rand.Next(8, 18) + Rand.NextDouble());
        }

        public static System.DateTime GetRandBirthDate() {
            System.DateTime dateTime = System.DateTime.Today;
            // Next excludes its upper bound, so this goes 6 to 70 years back.
            dateTime = dateTime.AddYears(Rand.Next(-70, -5));
            return dateTime.AddDays(Rand.Next(0, 365));
        }

        public static System.Drawing.Color GetRandColor() {
            return _colors[Rand.Next(0, _colors.Count)];
        }

        public static bool GetRandBool(int percentChanceOfTrue= 50) {
            return Rand.Next(0, 100) < percentChanceOfTrue;
        }

        #endregion

    }
}
