/*
 * Wraps an empty time slot in drag-drop data with no appointment, making the slot a drop target;
 * any other value, including null, converts to null.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System;
using System.Globalization;

namespace PritaVia.Shared
{
  public class EmptyDragDropDataConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      EmptyTimeSlot emptyTimeSlot = value as EmptyTimeSlot;
      if (emptyTimeSlot == null)
      {
        return null;
      }
      return new AppointmentDragDropData()
      {
        Appt = null,
        EmptyTimeSlotTarget = emptyTimeSlot
      };
    }
  }
}
