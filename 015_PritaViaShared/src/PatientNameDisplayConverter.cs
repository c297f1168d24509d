/*
 * Formats a patient's name for display. The default is "Last, First", using LName and
 * DisplayFirstName, for example "Smith, Ann". A null value gives an empty string, and any other
 * non-PatientX throws.
 */
#region Using

using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Shared;
using System.Net.Mail;
using PritaVia.Base;
using RenneRen;

#endregion

namespace PritaVia.Shared
{
    public class PatientNameDisplayConverter : ODConverterAbs
    {
	    public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value == null)
			{
				return "";
			}
			if(!(value is PatientX))
			{
				throw new Exception("Did not pass a PatientX into PatientNameDisplayConverter.");
			}
			
			var patientX = (PatientX)value;
            if (parameter != null)
            {
                var addLastName = parameter as string;
                // Only a string parameter equal to "false", in any case, switches to "First Last",
                // for example "Ann Smith".
                if (addLastName != null && addLastName.ToLower() == "false")
                {
                    return $"{patientX.DisplayFirstName} {patientX.LName}";
                }
            }
			return $"{patientX.LName}, {patientX.DisplayFirstName}";
		}
    }
}
