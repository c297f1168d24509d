/*
 * Formats a patient name as "LName, DisplayFirstName", or as "DisplayFirstName LName" when the
 * parameter is the string false in any letter case. Null gives an empty string and a non-PatientX
 * throws.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using RenneRen;

namespace PritaVia.Shared {
    public class PatientNameDisplayConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(value == null) {
                return "";
            }
            if(!(value is PatientX)) {
                throw new Exception("Did not pass a PatientX into PatientNameDisplayConverter.");
            }
            PatientX pat = (PatientX)value;

            if(parameter != null && (parameter as string != null) && ((string)parameter).ToLower() == "false") {
                return pat.DisplayFirstName + " " + pat.LName;
            }
            return pat.LName + ", " + pat.DisplayFirstName;
        }
    }
}
