/*
 * Decides whether one cell of a tooth's perio chart should be shown in red. The string parameter
 * is parsed into a sequence type and a direction. The direction becomes a surface of the
 * BindableCur tooth, and PerioToothBindable.IsValueRed is asked about that surface and sequence in
 * the bound measurement list.
 */
using System;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class IsValueRedConverter : ODConverterAbs {

		/// <summary>
		/// Two-way bindable holder of the current tooth. Its ToothNum is read on each conversion to
		/// map the direction to a surface.
		/// </summary>
		public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(IsValueRedConverter), null, BindingMode.TwoWay, null, null, null, null, null);

		public PerioToothBindable BindableCur {
			get => (PerioToothBindable)GetValue(BindableCurProperty);
			set => SetValue(BindableCurProperty, value);
		}
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(value is System.Collections.Generic.List<PerioMeasureX> listMeasures)) {
				throw new ApplicationException("Passed null or incorrect type into IsValueRedConverter.");
			}
			if(!(parameter is string parameterStr)) {
				throw new ApplicationException("Passed a non-string as the parameter for IsValueRedConverter.");
			}
			if(!PerioToothBindable.TryGetSequenceAndDirection(parameterStr, out PerioSequenceType seqCheck, out PerioDirection directionForSurface)) {
				throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + parameterStr + " in IsValueRedConverter.");
			}
			return PerioToothBindable.IsValueRed(listMeasures, PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, directionForSurface), seqCheck);
		}
	}
}
