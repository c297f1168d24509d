/*
 * Converts any value to true when it is null, otherwise false.
 */
using System;
using System.Globalization;

namespace PritaVia.Base
{
    public class ObjectIsNullConverter : ODConverterAbs
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Result is a boxed bool; targetType, parameter and culture are ignored.
            return value == null;
        }

    }
}
