/*
 * Tells a binding whether a send status is one of the statuses named in a comma-separated
 * parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	public class IsMessageStatusContainsConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture)
		{
            // A value or parameter of the wrong type gives false instead of throwing.
            if (!(value is SendStatus status))
            {
                return false;
            }
            if (!(parameter is string statuses))
            {
                return false;
            }
            // A parameter of "Sent,Failed" yields both enum values, and the result is true if the
            // status matches either one.
            return status.In(statuses.Split(',').Select(x =>
            {
                if (!Enum.TryParse(x, out SendStatus cur))
                {
                    // A name that does not parse throws, so an error in the XAML parameter shows
                    // up when the binding converts.
                    throw new Exception("Unsupported SendStatus: " + x);
                }
                return cur;
            }).ToArray());
		}
	}
}
