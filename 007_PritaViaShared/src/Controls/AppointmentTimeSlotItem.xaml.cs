using System;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchScreenSupport;

namespace PritaVia.Shared.Controls {
	/// <summary> The Time Slots Control implements a list of Time Slots. Each Time Slot
	/// is controlled by a Control Template AppointmentTimeSlotItem. TimeSlot Item has
	/// a BindingContext of AppointmentTimeSlot type. It measures the time of an appointment
	/// and displays it as a block on a chart. this class provides implementation for the business layer of this control.</summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentTimeSlotItem {
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight),typeof(double),typeof(AppointmentTimeSlotItem),70.0,BindingMode.OneWay,
				propertyChanged: HourHeightPropertyChanged);
		public double HourHeight {
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty,value); }
		}
		private static void HourHeightPropertyChanged(BindableObject bindable,object oldValue,object newValue) {
			((AppointmentTimeSlotItem)bindable).HourHeight=(double)newValue;
		}

		public static readonly BindableProperty Line1RectangleProperty=
			BindableProperty.Create(nameof(Line1Rectangle),typeof(Rectangle),typeof(AppointmentTimeSlotItem),new Rectangle (0.5, 0, 1, 1),BindingMode.OneWay);
		public Rectangle Line1Rectangle {
			get=>(Rectangle)GetValue(Line1RectangleProperty);
			set=>SetValue(Line1RectangleProperty,value);
		}

		public static readonly BindableProperty Line2RectangleProperty=
			BindableProperty.Create(nameof(Line2Rectangle),typeof(Rectangle),typeof(AppointmentTimeSlotItem),new Rectangle (0.5, 1, 1, 1),BindingMode.OneWay);
		public Rectangle Line2Rectangle {
			get=>(Rectangle)GetValue(Line2RectangleProperty);
			set=>SetValue(Line2RectangleProperty,value);
		}

		public static readonly BindableProperty IsApptTrayProperty=
			BindableProperty.Create(nameof(IsApptTray),typeof(bool),typeof(AppointmentTimeSlotItem),false,BindingMode.OneWay);
		public bool IsApptTray {
			get => (bool)GetValue(IsApptTrayProperty);
			set => SetValue(IsApptTrayProperty,value);
		}

		/// <summary>The constructor. It guarantees that the lines are placed in a diagonal direction evenly, given the size
		/// of the TimeSlot control.</summary>
		public AppointmentTimeSlotItem() {
			InitializeComponent();
			SizeChanged+=delegate(object sender,EventArgs args) {
				if (Width > 0 && Height > 0) {
					// Guarded because a zero Height would make Width / Height divide by zero, and
					// a zero Width would make the relative size below infinite.
					var rad = (2 * Math.PI - Math.Atan(Width / Height));
					// Reduces to atan(W/H) in degrees minus 270, which lines up with the box's
					// diagonal; for a square block that is 45 - 270 = -225 degrees, the same as
					// 135.
					var angle = 90 - rad * 180.0 / Math.PI;
					line1.Rotation=angle;
					// The opposite rotation gives the second diagonal, so the two lines form a
					// cross.
					line2.Rotation=-angle;
					var squareSize=Math.Sqrt(Math.Pow(Width,2)+Math.Pow(Height,2));
					// The line's width must equal the diagonal, expressed relative to the width; a
					// 100 by 50 block gives about 111.8 / 100 = 1.118.
					var newRelSize=squareSize/Width;
					Line1Rectangle= new Rectangle(0.5,0,newRelSize,1);
					Line2Rectangle= new Rectangle(0.5,1,newRelSize,1);
				}
			};
		}

		private void TapGestureRecognizer_Tapped(object sender,EventArgs e){
			AppointmentTimeSlot ats=BindingContext as AppointmentTimeSlot;
			// Blocks shown in the appointment tray never select on tap.
			if (ats==null || IsApptTray){//could be null if time slot is empty as per TouchAppt
				return;
			}
			ats.SelectApptCommand.Execute(ats);
		}
	}
}
