/*
 * A Xamarin.Forms view whose layout comes from its XAML half, which the constructor loads. It
 * exposes a per-hour height and three async commands for appointment drag start, drop and
 * completion as bindable properties, so a page or view model can bind values and handlers onto it.
 * A handler with the ChildAdded signature receives each element added to a child container.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
    public partial class Operatory : ContentViewBase
    {
        #region Bindable Exposed Properties

        /// <summary>
        /// Defaults to 70.0; the two-way default means a change made inside the control is written
        /// back to the bound source.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(Operatory),
            defaultValue: 70.0, defaultBindingMode: BindingMode.TwoWay);

        public double HourHeight
        {
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }

        /// <summary>
        /// Carries an AppointmentDragDropData payload and defaults to null, so any code that
        /// executes it must handle an unbound command.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(nameof(AppointmentDropCommand), typeof(IAsyncCommand<AppointmentDragDropData>), typeof(Operatory),
            defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get { return (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); }
            set { SetValue(AppointmentDropCommandProperty, value); }
        }

        /// <summary>
        /// Parameterless and null by default, like the completion command below.
        /// </summary>
        public static readonly BindableProperty AppointmentDragStartCommandProperty = BindableProperty.Create(nameof(AppointmentDragStartCommand), typeof(IAsyncCommand), typeof(Operatory),
            defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public IAsyncCommand AppointmentDragStartCommand
        {
            get { return (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty); }
            set { SetValue(AppointmentDragStartCommandProperty, value); }
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty = BindableProperty.Create(nameof(AppointmentDragCompletedCommand), typeof(IAsyncCommand), typeof(Operatory),
            defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get { return (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty); }
            set { SetValue(AppointmentDragCompletedCommandProperty, value); }
        }
        #endregion Bindable Exposed Properties

        /// <summary>
        /// InitializeComponent builds the XAML-declared children and attaches their event handlers,
        /// so it must run before anything touches them.
        /// </summary>
        public Operatory()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Only an added AppointmentTimeSlotItem whose BindingContext is already an
        /// AppointmentTimeSlot passes both type checks; any other element is ignored.
        /// </summary>
        void timeSlots_ChildAdded(System.Object sender, Xamarin.Forms.ElementEventArgs e)
        {
            if (e.Element is AppointmentTimeSlotItem tsControl)
            {
                if (tsControl.BindingContext is AppointmentTimeSlot timeSlot)
                {

                }
            }
        }
    }
}
