/*
 * Declares a XAML-compiled content view that loads its markup when constructed, and a bindable
 * start-to-end time range with two subclasses that add nothing and differ only by type.
 */
using System;
using System.Runtime.CompilerServices;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Operatory : ContentViewBase {
		public Operatory() {
			InitializeComponent();
		}
	}

	public class TimeSlotBindable : ExtendedBindableObject {
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
	}

	public class EmptyTimeSlot : TimeSlotBindable {
	}

	public class AppointmentTimeSlot : TimeSlotBindable {
	}
}
