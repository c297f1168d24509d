/*
 * Converts a tooth's list of perio measurements into a flag for one cell of a Xamarin.Forms
 * binding: whether that cell's surface carries a given bleeding flag. The string parameter holds
 * both a direction and a bleeding flag. The direction becomes a surface of the BindableCur tooth,
 * and the answer comes from PerioToothBindable.HasBleedingFlag.
 */
using System;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class HasBleedingFlagConverter : ODConverterAbs {

		/// <summary>
		/// Two-way bindable source of the current tooth. Its ToothNum is needed to turn a direction
		/// into a surface, so it must be bound before Convert runs.
		/// </summary>
		public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(HasBleedingFlagConverter), null, BindingMode.TwoWay, null, null, null, null, null);

		public PerioToothBindable BindableCur {
			get => (PerioToothBindable)GetValue(BindableCurProperty);
			set => SetValue(BindableCurProperty, value);
		}
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(value is System.Collections.Generic.List<PerioMeasureX> listMeasures)) {
				throw new ApplicationException("Passed null or incorrect type into HasBleedingFlagConverter.");
			}
			//parameter is the surface in the quadrant to check the bleeding flag
			if(!(parameter is string parameterStr)) {
				throw new ApplicationException("Passed a non-string as the parameter for HasBleedingFlagConverter.");
			}
			// Any parameter string that cannot be split into a direction and a flag is rejected
			// here, rather than yielding false.
			if(!PerioToothBindable.TryGetDirectionAndBleeding(parameterStr, out PerioDirection directionCheck, out BleedingFlags flagCheck)) {
				throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + parameterStr + " in HasBleedingFlagConverter.");
			}
			return PerioToothBindable.HasBleedingFlag(listMeasures, flagCheck, PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, directionCheck));
		}
	}
}
