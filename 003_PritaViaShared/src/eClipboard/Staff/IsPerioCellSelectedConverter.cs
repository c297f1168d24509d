/*
 * Decides whether a chart cell should draw as selected. The bound value is the selection flag, and
 * the string parameter names the cell's sequence and direction. The result is true only when that
 * cell is the current one held by BindableCur.
 */
using System;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class IsPerioCellSelectedConverter : ODConverterAbs {

		/// <summary>
		/// Two-way bindable holder of the current tooth, sequence and surface. Convert throws if it
		/// is still null.
		/// </summary>
		public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(IsPerioCellSelectedConverter), null, BindingMode.TwoWay, null, null, null, null, null);

		public PerioToothBindable BindableCur {
			get => (PerioToothBindable)GetValue(BindableCurProperty);
			set => SetValue(BindableCurProperty, value);
		}
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(BindableCur == null) {
				throw new ApplicationException("BindableCur is null in IsPerioCellSelectedConverter.");
			}
			if(!(value is bool isSelected)) {
				throw new ApplicationException("Passed null or incorrect type into IsPerioCellSelectedConverter.");
			}
			if(!(parameter is string parameterStr)) {
				throw new ApplicationException("Passed a non-string as the parameter for IsPerioCellSelectedConverter.");
			}
			// The parameter is parsed the same way as in the value converters, so one parameter
			// string can drive both a cell's text and its selection.
			if(!PerioToothBindable.TryGetSequenceAndDirection(parameterStr, out PerioSequenceType seqCheck, out PerioDirection directionForSurface)) {
				throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + parameterStr + " in IsPerioCellSelectedConverter.");
			}
			// All three parts must hold. For example, a selected flag with a parameter whose
			// sequence differs from SequenceCur gives false, even when the surface matches.
			return isSelected && seqCheck == BindableCur.SequenceCur
				&& PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, directionForSurface) == BindableCur.SurfaceCur;
		}
	}
}
