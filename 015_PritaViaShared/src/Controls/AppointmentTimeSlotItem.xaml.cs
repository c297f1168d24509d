/*
 * A tappable, draggable appointment card drawn as a Frame, whose two XAML lines are rotated and
 * stretched on every resize so they run corner to corner across the card. A tap runs the bound
 * slot's select command unless the card sits in the appointment tray. A drag puts the bound slot
 * into the drag data and fires the optional start command, and a finished drop fires the optional
 * completed command. Neither command is awaited by the gesture handlers.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.Validators;
using PritaVia.Base.Models;
using System.Windows.Input;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentTimeSlotItem : Frame
    {
        /// <summary>
        /// Defaults to 70 when nothing is bound.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(
                propertyName: "HourHeight",
                returnType: typeof(double),
                declaringType: typeof(AppointmentTimeSlotItem),
                defaultValue: 70.0,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: HourHeightPropertyChanged);

        /// <summary>
        /// Layout rectangles for the two diagonal lines. Both are rewritten by the size handler
        /// once the card has a real size, so these defaults hold only before the first layout.
        /// </summary>
        public static readonly BindableProperty Line1RectangleProperty =
            BindableProperty.Create(
                propertyName: "Line1Rectangle",
                returnType: typeof(Rectangle),
                declaringType: typeof(AppointmentTimeSlotItem),
                defaultValue: new Rectangle(.5, 0, 1, 1),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty Line2RectangleProperty =
            BindableProperty.Create(
                propertyName: "Line2Rectangle",
                returnType: typeof(Rectangle),
                declaringType: typeof(AppointmentTimeSlotItem),
                defaultValue: new Rectangle(.5, 1, 1, 1),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsApptTrayProperty =
            BindableProperty.Create(
                propertyName: "IsApptTray",
                returnType: typeof(bool),
                declaringType: typeof(AppointmentTimeSlotItem),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty AppointmentDragStartCommandProperty =
            BindableProperty.Create(
                propertyName: "AppointmentDragStartCommand",
                returnType: typeof(IAsyncCommand),
                declaringType: typeof(AppointmentTimeSlotItem),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty =
            BindableProperty.Create(
                propertyName: "AppointmentDragCompletedCommand",
                returnType: typeof(IAsyncCommand),
                declaringType: typeof(AppointmentTimeSlotItem),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The default is read from the application resources once, when the type is first used, so
        /// Application.Current must exist by then. The fixed colour is used only when the
        /// "colorDark1" key is missing.
        /// </summary>
        public static BindableProperty AppointmentAccentColorProperty = BindableProperty.Create(
                propertyName: "AppointmentAccentColor",
                returnType: typeof(Color),
                declaringType: typeof(AppointmentTimeSlotItem),
                defaultValue: (Application.Current.Resources.TryGetValue("colorDark1", out object a) is true) ? (Color)a : new Color(0, 173, 238),
                defaultBindingMode: BindingMode.OneWay);
        public Color AppointmentAccentColor { get => (Color)GetValue(AppointmentAccentColorProperty); set => SetValue(AppointmentAccentColorProperty, value); }
        public double HourHeight { get => (double)GetValue(HourHeightProperty); set => SetValue(HourHeightProperty, value); }
        public bool IsApptTray { get => (bool)GetValue(IsApptTrayProperty); set => SetValue(IsApptTrayProperty, value); }
        public Rectangle Line1Rectangle { get => (Rectangle)GetValue(Line1RectangleProperty); set => SetValue(Line1RectangleProperty, value); }
        public Rectangle Line2Rectangle { get => (Rectangle)GetValue(Line2RectangleProperty); set => SetValue(Line2RectangleProperty, value); }
        public IAsyncCommand AppointmentDragStartCommand { get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty); set => SetValue(AppointmentDragStartCommandProperty, value); }
        public IAsyncCommand AppointmentDragCompletedCommand { get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty); set => SetValue(AppointmentDragCompletedCommandProperty, value); }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((AppointmentTimeSlotItem)bindable).HourHeight = (double)newValue;
        }

        public AppointmentTimeSlotItem()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent so that line1 and line2 already exist when the
            // handler runs.
            this.SizeChanged += (sender, args) =>
            {
                // Before layout the size is not positive, and the divisions by Height and Width
                // below need non-zero values.
                if (Width > 0 && Height > 0)
                {
                    // Gives the rotation in degrees from the card's aspect ratio. For a 100 by 100
                    // card, atan(1) is π/4, so 2π − π/4 is 315°, and a is 90 − 315 = −225°, which
                    // is 135° once reduced modulo 360. line2 gets the mirrored angle.
                    double a = (90.0 - (2.0 * Math.PI - Math.Atan(Width / Height)) * 180.0 / Math.PI);
                    line1.Rotation = a;
                    line2.Rotation = -a;
                    // The diagonal length as a multiple of Width. For a 100 by 100 card it is
                    // √20000 / 100 ≈ 1.414, so each line's rectangle is about 1.41 card-widths
                    // wide.
                    var hyp = Math.Sqrt(Math.Pow(Width, 2.0) + Math.Pow(Height, 2.0)) / Width;
                    Line1Rectangle = new Rectangle(.5, 0, hyp, 1);
                    Line2Rectangle = new Rectangle(.5, 1, hyp, 1);
                }
            };
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Ignored when no AppointmentTimeSlot is bound. The slot passes itself as the
            // parameter to its own select command.
            if (!(this.BindingContext is AppointmentTimeSlot appointmentTimeSlot)) return;
            if (IsApptTray) return;
            ((ICommand)appointmentTimeSlot.SelectApptCommand).Execute(appointmentTimeSlot);
        }

        private void DragGestureRecognizer_DragStarting(object sender, DragStartingEventArgs e)
        {
            if (BindingContext is AppointmentTimeSlot appointmentTimeSlot)
            {
                // A drop target must read the slot back under this same key.
                e.Data.Properties.Add("DragDropAppointment", appointmentTimeSlot);
                // The handler returns without waiting for the command to finish.
                if (AppointmentDragStartCommand != null)
                    TaskEx.FireAndForget(async () => await AppointmentDragStartCommand.ExecuteAsync());
            }
        }

        private void DragGestureRecognizer_DropCompleted(object sender, DropCompletedEventArgs e)
        {
            // Runs whatever the binding context is, because nothing is read from the slot here.
            if (AppointmentDragCompletedCommand != null)
                TaskEx.FireAndForget(async () => await AppointmentDragCompletedCommand.ExecuteAsync());
        }
    }
}
