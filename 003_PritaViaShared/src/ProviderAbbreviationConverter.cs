/*
 * Shows a provider's abbreviation. A null value or a null or empty abbreviation falls back to the
 * binding parameter string, or to "" without one; any non-ProviderX value throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class ProviderAbbreviationConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      string valDefault = "";
      string paramString;
      if (parameter != null && (paramString = parameter as string) != null) {
        valDefault = paramString;
      }


      if (value == null) {
        return valDefault;
      }
      else {
        ProviderX provRow = value as ProviderX;
        if (provRow == null) {
          throw new Exception("Did not pass a ProviderX into ProviderAbbreviationConverter.");
        }
        // An abbreviation made only of spaces is not empty here and is shown as it is.
        if (string.IsNullOrEmpty(provRow.Abbreviation)) {
          return valDefault;
        }
        return provRow.Abbreviation;
      }
    }
  }
}
