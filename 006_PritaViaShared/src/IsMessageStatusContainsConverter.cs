/*
 * Tells whether a bound SendStatus is one of the comma-separated status names given as the
 * parameter. A value that is not a SendStatus, or a parameter that is not a string, gives false.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using System.Linq;
using RenneRen;

namespace PritaVia.Shared
{
    public class IsMessageStatusContainsConverter : ODConverterAbs
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SendStatus tmpStatus) || !(parameter is string parameterStatusToMatch)) {
                return false;
            }

            var statusesToMatch = parameterStatusToMatch.Split(',')
                .Select(x => {
                    // A name that does not parse as a SendStatus makes the converter throw rather
                    // than return false.
                    if (!Enum.TryParse(x, out SendStatus sendStatus)) {
                        throw new Exception("Unsupported SendStatus: " + x);
                    }

                    return sendStatus;
                }).ToArray();

            return tmpStatus.In(statusesToMatch);
        }
    }
}
