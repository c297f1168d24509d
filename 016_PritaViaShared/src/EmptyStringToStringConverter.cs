/*
 * Shows a fallback for null or empty strings and passes other strings through.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class EmptyStringToStringConverter : ODConverterAbs {
    	public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// The default is a single space rather than empty text. A string parameter replaces
			// it.
			string defReturn=" ";
			if(parameter!=null && parameter is string param) {
				defReturn=param;
			}
			if(value==null) {
				return defReturn;
			}
			if(!(value is string)) {
				throw new Exception("Did not pass a String into EmptyStringToStringConverter.");
			}
			string strValue=(string)value;
			// Only an exactly empty string uses the fallback; whitespace-only strings pass through
			// as they are.
			if(strValue=="") {
				return defReturn;
			}
			return strValue;
		}
	}
}
