using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PritaVia.Shared {
  /// <summary>
  /// Meant for generic methods used during demos to help display dynamic data.
  /// </summary>
  public class DemoFactory {
    /// <summary>
    /// A use shared Random object. Should be used for any non-cryptographic uses.
    /// </summary>
    public static Random Rand = new Random();

    private static List<Color> _colors = new List <Color>();

    /// <summary>
    /// Collects every public static Color property of System.Drawing.Color, sorted by name, so the
    /// list order stays stable between runs.
    /// </summary>
    static DemoFactory() {
      _colors = typeof(Color).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly)
        .Select(c => (Color)c.GetValue(null, null)).OrderBy(x => x.ToString()).ToList();
    }

    /// <summary>
    /// Get a random DateTime Today +- given Days. Randomized hour from 8-18 and a decimal. 
    /// </summary>
    public static DateTime GetRandDateTime(int daysBack = 0, int daysForward = 0) {
      DateTime retVal = DateTime.Today;
      // The upper bound of Next is exclusive, so the +1 keeps daysForward itself reachable; for
      // example, (2,3) gives an offset from -2 to +3.
      retVal = retVal.AddDays(Rand.Next(-daysBack, (daysForward <= 0 ? 0 : daysForward + 1)));
      // Next(8,18) gives 8–17, and adding a fraction lands the time between 08:00 and just before
      // 18:00.
      retVal = retVal.AddHours(Rand.Next(8, 18) + Rand.NextDouble());
      return retVal;
    }

    /// <summary>
    /// Get a random DateTime Today - (Random between 5-70) years and + (Random between 0-365 days). 
    /// </summary>
    public static DateTime GetRandBirthDate() {
      DateTime retVal = DateTime.Today;
      // Next(-70,-5) gives -70 to -6, so the age is 6–70 years before the added days.
      retVal = retVal.AddYears(Rand.Next(-70, -5));
      retVal = retVal.AddDays(Rand.Next(0, 365));
      return retVal;
    }

    /// <summary>
    /// Get a random Color from the available named Colors.
    /// </summary>
    public static Color GetRandColor() {
      return _colors[Rand.Next(0, _colors.Count)];
    }

    /// <summary>
    /// Generates random true/false based on the chance %.
    /// </summary>
    public static bool GetRandBool(int percentChanceOfTrue = 50) {
      // 0–99 inclusive, so 50 gives true half the time, 0 never gives true, and 100 always does.
      var chance = Rand.Next(0, 100);
      return chance < percentChanceOfTrue;
    }

  }
}
