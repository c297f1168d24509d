/*
 * Replaces a null or empty bound string with a default and passes any other string through
 * unchanged. The default is a single space unless the binding parameter supplies another string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class EmptyStringToStringConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      string def = " ";
      string paramString;
      if (parameter != null && (paramString = parameter as string) != null) {
        def = paramString;
      }


      if (value == null) {
        return def;
      }
      else {
        //Value should be of string type but will convert and throw an exception if it isn't.
        string valueString = value as string;
        if (valueString == null) {
          // Any non-string value, such as a number, throws rather than being turned into text.
          throw new Exception("Did not pass a String into EmptyStringToStringConverter.");
        }
        // Only "" counts as empty here, so a value of only spaces is returned as it is.
        if (valueString == "") {
          return def;
        }
        return valueString;
      }
    }
  }
}
