/*
 * A StackLayout control built from compiled XAML that adds one bindable double, HourHeight, which
 * a parent can bind to set its scale.
 */
using System.Runtime.CompilerServices;
using WeldaNex.Mobile;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.Controls;

using Device = Xamarin.Forms.Device;
using Xamarin.Essentials;
using PritaVia.Base.DynamicData;
using Lottie.Forms;
using static PritaVia.Shared.Pages.Staff.Appointments.TimeSlotBindables.AppointmentBindableContext;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlockoutTimeSlotItem:StackLayout {
		/// <summary>
		/// HourHeight defaults to 70.0 and binds one-way by default, so values flow from the source
		/// into this control.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty=BindableProperty.Create("HourHeight",typeof(double),typeof(BlockoutTimeSlotItem),70.0,BindingMode.OneWay,propertyChanged: HourHeightPropertyChanged);
		public double HourHeight{ 
			get {return (double)GetValue(HourHeightProperty); } 
			set {SetValue(HourHeightProperty,value); }
		}
		/// <summary>
		/// Casts the bindable back to this control and assigns the new value through the HourHeight
		/// setter.
		/// </summary>
		static void HourHeightPropertyChanged(BindableObject bindable,object oldValue,object newValue) => ((BlockoutTimeSlotItem)bindable).HourHeight=(double)newValue;
		public BlockoutTimeSlotItem() {
			// Builds the children declared in the XAML part of this class.
			InitializeComponent();
		}
	}
}
