/*
 * Defines a Xamarin.Forms view, built from compiled XAML, that exposes an hour height and three
 * appointment drag-and-drop commands as bindable properties. Each property stores its value
 * through GetValue and SetValue, so bindings and styles on a parent page can set it.
 * InitializeComponent in the constructor builds the elements declared in the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxdaRa.Core.DataAccess;
using WeldaNex;
using WeldaNex.NorsaNia;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Operatory : ContentViewBase
    {
        /// <summary>
        /// The default is written as (double)70 because BindableProperty.Create rejects a default
        /// whose type differs from returnType, and a plain 70 would be an int. TwoWay mode sends
        /// changes made on this view back to the bound source.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
            propertyName: "HourHeight",
            returnType: typeof(double),
            declaringType: typeof(Operatory),
            defaultValue: (double)70,
            defaultBindingMode: BindingMode.TwoWay);

        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        /// <summary>
        /// Typed with AppointmentDragDropData so the drop command can receive a drag payload as its
        /// parameter. It stays null until a binding or setter supplies a command.
        /// </summary>
        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(
            propertyName: "AppointmentDropCommand",
            returnType: typeof(IAsyncCommand<AppointmentDragDropData>),
            declaringType: typeof(Operatory),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get => (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty);
            set => SetValue(AppointmentDropCommandProperty, value);
        }

        /// <summary>
        /// This and the drag-completed command take no parameter, unlike the drop command, and
        /// share its null default and TwoWay mode.
        /// </summary>
        public static readonly BindableProperty AppointmentDragStartCommandProperty = BindableProperty.Create(
            propertyName: "AppointmentDragStartCommand",
            returnType: typeof(IAsyncCommand),
            declaringType: typeof(Operatory),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public IAsyncCommand AppointmentDragStartCommand
        {
            get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty);
            set => SetValue(AppointmentDragStartCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty = BindableProperty.Create(
            propertyName: "AppointmentDragCompletedCommand",
            returnType: typeof(IAsyncCommand),
            declaringType: typeof(Operatory),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
            set => SetValue(AppointmentDragCompletedCommandProperty, value);
        }


        public Operatory()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reacts to a child element being added. Only AppointmentTimeSlotItem children match the
        /// pattern, and every other element passes through.
        /// </summary>
        void timeSlots_ChildAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is AppointmentTimeSlotItem appt)
            {
                _ = appt.BindingContext as AppointmentTimeSlot;
            }
        }
    }
}
