/*
 * Negates a bool for bindings, in both directions.
 */
using System;
using System.Globalization;

namespace PritaVia.Base {
	///<summary>true to false and false to true, both ways.</summary>
	public class InverseBoolConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			// Null or a non-bool value counts as false, so it gives true.
			return !(value is bool isTrue && isTrue);
		}

		public override object ConvertBack(object value,Type targetType,object parameter,CultureInfo culture) {
			// Negation undoes itself, so converting back reuses Convert.
			return Convert(value,targetType,parameter,culture);
		}
	}
}
