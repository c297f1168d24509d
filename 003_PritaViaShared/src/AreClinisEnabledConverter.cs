using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  /// <summary>
  /// Used to see the Root screen is mingling with Clinics or not.
  /// </summary>
  public class AreClinisEnabledConverter : ODConverterAbs
  {
    /// <summary>
    /// Ignores the bound value and reads the cached clinic setting, so it only suits bool targets.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (targetType != typeof(bool)) {
        throw new ApplicationException("Incorrect target type: " + targetType.Name + " for AreClinisEnabledConverter");
      }

      return Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled;
    }
  }
}
