/*
 * Hosts a XAML-compiled StackLayout and exposes an hour height plus two async drag commands as
 * bindable properties that a parent view can bind. Each CLR property only wraps GetValue/SetValue
 * on its static BindableProperty. The constructor loads the XAML layout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApptMultiTimeSlotItem : StackLayout
	{
		/// <summary>
		/// Defaults to 70 and binds two-way by default, so a value set on the control flows back to
		/// the bound source.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
			propertyName: "HourHeight",
			returnType: typeof(double),
			declaringType: typeof(ApptMultiTimeSlotItem),
			defaultValue: 70d,
			defaultBindingMode: BindingMode.TwoWay,
			validateValue: null,
			propertyChanged: HourHeightPropertyChanged,
			propertyChanging: null,
			coerceValue: null,
			defaultValueCreator: null
		);
		/// <summary>
		/// Starts as null, so nothing is available to run until a command is bound or set.
		/// </summary>
		public static readonly BindableProperty AppointmentDragStartCommandProperty = BindableProperty.Create(
			propertyName: "AppointmentDragStartCommand",
			returnType: typeof(IAsyncCommand),
			declaringType: typeof(AppointmentTimeSlotItem),
			defaultValue: default(IAsyncCommand),
			defaultBindingMode: BindingMode.TwoWay);
		public static readonly BindableProperty AppointmentDragCompletedCommandProperty = BindableProperty.Create(
			propertyName: "AppointmentDragCompletedCommand",
			returnType: typeof(IAsyncCommand),
			declaringType: typeof(AppointmentTimeSlotItem),
			defaultValue: default(IAsyncCommand),
			defaultBindingMode: BindingMode.TwoWay);
		/// <summary>
		/// Stored in the bindable property rather than a field, so bindings see every change.
		/// </summary>
		public double HourHeight
		{
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}
		public IAsyncCommand AppointmentDragStartCommand
		{
			get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty);
			set => SetValue(AppointmentDragStartCommandProperty, value);
		}
		public IAsyncCommand AppointmentDragCompletedCommand
		{
			get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
			set => SetValue(AppointmentDragCompletedCommandProperty, value);
		}

		/// <summary>
		/// Writes the new value back through the setter. Because it equals the stored value,
		/// Xamarin.Forms raises no further change, so this does not recurse.
		/// </summary>
		private static void HourHeightPropertyChanged(BindableObject bindable, System.Object oldValue, System.Object newValue)
		{
			ApptMultiTimeSlotItem thisControl=(ApptMultiTimeSlotItem)bindable;
			thisControl.HourHeight = (double)newValue;
		}

		public ApptMultiTimeSlotItem()
		{
			// Builds the child views declared in the XAML. Code must not touch them before this
			// call.
			InitializeComponent();
		}
	}
}
