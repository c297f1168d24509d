/*
 * Formats a patient's name as "LName, DisplayFirstName" by default. When the binding parameter is
 * the string "false", in any letter case, it gives "DisplayFirstName LName" instead. A null value
 * gives "" and non-PatientX values throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class PatientNameDisplayConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (value == null) {
        return "";
      }
      else {
        if (!(value is PatientX)) {
          throw new Exception("Did not pass a PatientX into PatientNameDisplayConverter.");
        }
        PatientX patRow = (PatientX)value;
        // Only a string equal to "false" after ToLower switches the order. "true", any other text
        // or a non-string parameter keeps the last name first.
        bool swapFirstLast = (parameter != null && parameter as string != null && ((string)parameter).ToLower() == "false");
        if (swapFirstLast) {
          return patRow.DisplayFirstName + " " + patRow.LName;
        }
        return patRow.LName + ", " + patRow.DisplayFirstName;
      }
    }
  }
}
