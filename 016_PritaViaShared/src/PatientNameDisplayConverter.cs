using System;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	public class PatientNameDisplayConverter : ODConverterAbs {

    	public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(value==null) {
				return "";
			}
			if(!(value is PatientX pat)) {
				throw new Exception("Did not pass a PatientX into PatientNameDisplayConverter.");
			}
			// Only the parameter "false", in any case, switches to First Last; every other value
			// keeps Last, First.
			if(parameter!=null && parameter is string param) {
				if(param.ToLower()=="false") {//Don't want last name first.
					// DisplayFirstName is used instead of a raw first name field in both orders.
					return pat.DisplayFirstName+" "+pat.LName;
				}
			}
			//Converts and defaults to Last, First. Input "true" (or leave null) to keep last name first.
			return pat.LName+", "+pat.DisplayFirstName;
		}
	}
}
