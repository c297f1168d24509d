/*
 * Turns an appointment's duration into text. A null value or a zero duration falls back to the
 * binding parameter string, or to "" when there is no parameter; any non-AppointmentX value
 * throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class ApptDurationConverter : ODConverterAbs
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
        AppointmentX apptRow = value as AppointmentX;
        if (apptRow == null) {
          throw new Exception("Did not pass a AppointmentX into ApptDurationConverter.");
        }
        if (apptRow.AppointmentDuration == 0) {
          return valDefault;
        }
        // A duration of 30 gives the text "30min", with no space before the unit.
        return apptRow.AppointmentDuration + "min";
      }
    }
  }
}
