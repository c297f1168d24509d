/*
 * Shows an appointment's date as a short date string. A null value gives null and any
 * non-AppointmentX value throws. Broken and unscheduled-list appointments give "", so those rows
 * show no date.
 */
using System;
using System.Globalization;
using System.Text;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
	public class ApptDateTimeConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (value == null) {
        //No conversion needed.
        return null;
      }
      else {
        AppointmentX apptRow = value as AppointmentX;
        if (apptRow == null) {
          throw new Exception("Did not pass a AppointmentX into ApptDateTimeConverter.");
        }
        if (apptRow.Status == AptStatus.Broken || apptRow.Status == AptStatus.UnschedList) {
          return "";
        }
        else {
          // A new ToShortDateConverter formats AptDateTime, so a date before 1880 also comes out
          // as "".
          return new ToShortDateConverter().Convert(apptRow.AptDateTime,typeof(string),null,culture);
        }
      }
    }
  }
}
