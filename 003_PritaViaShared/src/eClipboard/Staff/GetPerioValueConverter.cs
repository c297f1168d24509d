/*
 * Converts a tooth's list of perio measurements into the value shown in one chart cell of a
 * Xamarin.Forms binding. The string parameter picks the cell and is parsed into a sequence type
 * and a direction. The direction is mapped to a surface of the tooth in BindableCur, and both are
 * passed to PerioToothBindable.GetSurfaceValue.
 */
using System;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class GetPerioValueConverter : ODConverterAbs {

		/// <summary>
		/// Two-way bindable so the current tooth can be supplied by binding. Convert reads its
		/// ToothNum on every call, so it must be set before any conversion runs.
		/// </summary>
		public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(GetPerioValueConverter), null, BindingMode.TwoWay, null, null, null, null, null);

		public PerioToothBindable BindableCur {
			get => (PerioToothBindable)GetValue(BindableCurProperty);
			set => SetValue(BindableCurProperty, value);
		}
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(value is System.Collections.Generic.List<PerioMeasureX> listMeasures)) {
				throw new ApplicationException("Passed null or incorrect type into HasBleedingFlagConverter.");
			}
			if(!(parameter is string parameterStr)) {
				throw new ApplicationException("Passed a non-string as the parameter for HasBleedingFlagConverter.");
			}
			if(!PerioToothBindable.TryGetSequenceAndDirection(parameterStr, out PerioSequenceType seqCheck, out PerioDirection directionForSurface)) {
				throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + parameterStr + " in HasBleedingFlagConverter.");
			}
			return PerioToothBindable.GetSurfaceValue(listMeasures, PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, directionForSurface), seqCheck);
		}
	}
}
