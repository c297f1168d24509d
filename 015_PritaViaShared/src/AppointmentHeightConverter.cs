/*
 * Turns a bound number into a height by scaling it with the bindable HourHeight, so the scale can
 * itself be bound. A value whose string form is not a number throws, and a null value fails on
 * ToString.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;

namespace PritaVia.Shared
{
  public class AppointmentHeightConverter: ODConverterAbs
  {
    public double HourHeight
    {
      get { return (double)GetValue(HourHeightProperty); }
      set { SetValue(HourHeightProperty, value); }
    }
    /// <summary>
    /// Defaults to 70.0 and has no validation or coercion, so zero or negative heights pass through
    /// unchanged.
    /// </summary>
    public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
      propertyName: nameof(HourHeight),
      returnType: typeof(double), 
      declaringType: typeof(AppointmentHeightConverter), 
      defaultValue: 70.0, 
      defaultBindingMode: BindingMode.OneWay,
      validateValue: null,
      propertyChanged: null,
      propertyChanging: null,
      coerceValue: null,
      defaultValueCreator: null);

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!double.TryParse(value.ToString(), out double chairFillRateAsDouble))
      {
        throw new Exception("Value is not double in AppointmentHeightConverter.");
      }
      // Half a unit is removed before scaling, so 1.5 with the default 70 gives 1.5 * 69.5 =
      // 104.25.
      return chairFillRateAsDouble * (HourHeight - 0.5);
    }
  }
}
