/*
 * Wraps an EmptyTimeSlot binding value in drag-and-drop data that targets that slot and carries no
 * appointment.
 */
using System;
using System.Globalization;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class EmptyDragDropDataConverter:ODConverterAbs {
		public override object Convert (object value, Type targetType, object parameter, CultureInfo culture) {
			var emptySlot = value as EmptyTimeSlot;
			// Any value that is not an EmptyTimeSlot yields null.
			if(emptySlot==null) {
				return null;
			}
			return new AppointmentDragDropData {
				Appt = null,
				EmptyTimeSlotTarget= emptySlot,
			};
		}
	}
}
