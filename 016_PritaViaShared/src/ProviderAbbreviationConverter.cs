/*
 * Shows a provider's abbreviation, falling back to a default when there is no provider or no
 * abbreviation.
 */
using System;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	public class ProviderAbbreviationConverter : ODConverterAbs {

		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			string defReturn="";
			// A string parameter replaces the empty default in both fallback cases.
			if(parameter!=null && parameter is string param) {
				defReturn=param;
			}
			if(value==null) {
				return defReturn;
			}
            if (!(value is ProviderX prov))
            {
                // Any non-null value that is not a ProviderX throws rather than falling back.
                throw new Exception("Did not pass a ProviderX into ProviderAbbreviationConverter.");
            }
			if(string.IsNullOrEmpty(prov.Abbreviation)) {
				return defReturn;
			}
			return prov.Abbreviation;
		}
	}
}
