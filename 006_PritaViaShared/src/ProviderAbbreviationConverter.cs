/*
 * Shows a provider's Abbreviation. A null value or a null or empty abbreviation returns the string
 * parameter, or an empty string when the parameter is absent or not a string. A value that is not
 * a ProviderX throws.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using RenneRen;

namespace PritaVia.Shared {
    public class ProviderAbbreviationConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            String behaviorText = "";
            if(parameter != null && (parameter as String) != null) {
                behaviorText = (String)parameter;
            }

            if(value == null) {
                return behaviorText;
            }

            ProviderX provVal = value as ProviderX;
            if(provVal == null) {
                throw new Exception("Did not pass a ProviderX into ProviderAbbreviationConverter.");
            }

            if(String.IsNullOrEmpty(provVal.Abbreviation)) {
                return behaviorText;
            }
            return provVal.Abbreviation;
        }
    }
}
