/*
 * A Xamarin.Forms view, compiled from XAML, that holds bindable settings for a schedule column.
 * These are the height of one hour and three async commands a host can bind for an appointment's
 * drag start, drop and drag completion. Each value is stored through a Forms bindable property, so
 * it can be set in XAML or bound to a view model.
 */
using PritaVia.Base;
using System.ComponentModel;
using System.Runtime.Serialization.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenveLinal;
using ZenveLinalXam.eClipboard;
using ZenveLinalXam.eClipboard.Staff;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Operatory : PritaVia.Base.ContentViewBase
	{
		#region Bindable properties

		/// <summary>
		/// Defaults to 70.0 until a binding or setter gives another value.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(Operatory), 70.0);
		public double HourHeight {
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}
		/// <summary>
		/// Typed with the drag-drop payload so the drop command receives data about the dropped
		/// appointment; with no default it stays null until bound.
		/// </summary>
		public static readonly BindableProperty AppointmentDropCommandProperty =
			BindableProperty.Create(nameof(AppointmentDropCommand), typeof(IAsyncCommand<AppointmentDragDropData>), typeof(Operatory));
		public PritaVia.Base.IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand {
			get => (PritaVia.Base.IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty);
			set => SetValue(AppointmentDropCommandProperty, value);
		}
		/// <summary>
		/// Unlike the drop command, the start and completion commands take no typed parameter.
		/// </summary>
		public static readonly BindableProperty AppointmentDragStartCommandProperty =
			BindableProperty.Create(nameof(AppointmentDragStartCommand), typeof(IAsyncCommand), typeof(Operatory));
		public PritaVia.Base.IAsyncCommand AppointmentDragStartCommand {
			get => (PritaVia.Base.IAsyncCommand)GetValue(AppointmentDragStartCommandProperty);
			set => SetValue(AppointmentDragStartCommandProperty, value);
		}
		public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
			BindableProperty.Create(nameof(AppointmentDragCompletedCommand), typeof(IAsyncCommand), typeof(Operatory));
		public PritaVia.Base.IAsyncCommand AppointmentDragCompletedCommand {
			get => (PritaVia.Base.IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
			set => SetValue(AppointmentDragCompletedCommandProperty, value);
		}
		#endregion Bindable properties

		public Operatory()
		{
			// Must run first so the elements declared in XAML exist before anything uses them.
			InitializeComponent();
		}

		void timeSlots_ChildAdded(object sender, ElementEventArgs e)
		{
			if (e.Element is AppointmentTimeSlotItem item)
			{
				var _ = item.BindingContext as AppointmentTimeSlot;
			}
		}
	}
}
