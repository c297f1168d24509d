/*
 * A Frame that draws one appointment time slot. It exposes bindable properties for hour height,
 * accent color, tray mode and drag/drop commands. When its size changes, it rotates and stretches
 * two child lines, line1 and line2, across the frame's corners. A tap runs the bound slot's select
 * command. Dragging puts the bound slot into the drag data under the key "DragDropAppointment".
 * The drop handler on the target reads that key back and pairs the item with the target's own
 * slot.
 */
using System;
using PritaVia.Base;

using PritaVia.Shared.Pages.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rectangle = Xamarin.Forms.Rectangle;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentTimeSlotItem : Frame
    {
        /// <summary>
        /// Hour height in device units, 70 unless bound.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
            nameof(HourHeight),
            typeof(double),
            typeof(AppointmentTimeSlotItem),
            70.0,
            BindingMode.OneWay,
            propertyChanged: HourHeightPropertyChanged);

        /// <summary>
        /// The default is read once, when the type's static fields are set up. It uses the
        /// application's "colorPrimary" resource if one exists and falls back to a fixed RGB color
        /// otherwise. Application.Current must already exist when this control type is first used.
        /// </summary>
        public static BindableProperty AppointmentAccentColorProperty = BindableProperty.Create(
            nameof(AppointmentAccentColor),
            typeof(Color),
            typeof(AppointmentTimeSlotItem),
            Application.Current.Resources.TryGetValue("colorPrimary", out var primaryColor)
                ? (Color) primaryColor
                : Color.FromRgb(0, 173, 238),
            BindingMode.OneWay);

        public Color AppointmentAccentColor
        {
            get => (Color) GetValue(AppointmentAccentColorProperty);
            set => SetValue(AppointmentAccentColorProperty, value);
        }

        public double HourHeight
        {
            get => (double) GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((AppointmentTimeSlotItem) bindable).HourHeight = (double) newValue;
        }

        /// <summary>
        /// Bounds for the first line, with x 0.5 and y 0. The width of 1 is only a starting value;
        /// each size change replaces it with the diagonal scale.
        /// </summary>
        public static readonly BindableProperty Line1RectangleProperty = BindableProperty.Create(
            nameof(Line1Rectangle),
            typeof(Rectangle),
            typeof(AppointmentTimeSlotItem),
            new Rectangle(0.5, 0, 1, 1),
            BindingMode.OneWay);

        public Rectangle Line1Rectangle
        {
            get => (Rectangle) GetValue(Line1RectangleProperty);
            set => SetValue(Line1RectangleProperty, value);
        }

        /// <summary>
        /// Same as Line1Rectangle but with y 1, so this line sits at the opposite edge.
        /// </summary>
        public static readonly BindableProperty Line2RectangleProperty = BindableProperty.Create(
            nameof(Line2Rectangle),
            typeof(Rectangle),
            typeof(AppointmentTimeSlotItem),
            new Rectangle(0.5, 1, 1, 1),
            BindingMode.OneWay);

        public Rectangle Line2Rectangle
        {
            get => (Rectangle) GetValue(Line2RectangleProperty);
            set => SetValue(Line2RectangleProperty, value);
        }

        /// <summary>
        /// When true, taps do nothing; drag and drop are not affected.
        /// </summary>
        public static readonly BindableProperty IsApptTrayProperty = BindableProperty.Create(nameof(IsApptTray),
            typeof(bool),
            typeof(AppointmentTimeSlotItem),
            false,
            BindingMode.OneWay);

        public bool IsApptTray
        {
            get => (bool) GetValue(IsApptTrayProperty);
            set => SetValue(IsApptTrayProperty, value);
        }


        public AppointmentTimeSlotItem()
        {
            InitializeComponent();

            // Both lines are recomputed on every resize. The guard skips passes with no size,
            // because the angle divides Width by Height and the scale divides by Width.
            SizeChanged += (sender, args) =>
            {
                if (Width <= 0 || Height <= 0)
                    return;

                // Calculate Angle
                var angle = 90 - (2 * Math.PI - Math.Atan(Width / Height)) * 180 / Math.PI;

                // The angle is atan(Width/Height) in degrees minus 270. For a square, atan(1) is
                // 45°, so the angle is -225°, which points the same way as 135°. The two lines
                // take opposite signs so that they cross.
                line1.Rotation = angle;
                line2.Rotation = -angle;

                // Calcuate Scale
                var scale = Math.Sqrt(Math.Pow(Width, 2) + Math.Pow(Height, 2)) / Width;

                // The scale is the diagonal length divided by Width. For a 100×100 frame this is
                // √20000/100 ≈ 1.414, which stretches each line's width to match the diagonal.
                Line1Rectangle = new Rectangle(0.5, 0, scale, 1);
                Line2Rectangle = new Rectangle(0.5, 1, scale, 1);
            };
        }

        /// <summary>
        /// Ignored unless the binding context is an AppointmentTimeSlot and the control is not in
        /// tray mode. The slot is passed as the parameter to its own command.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!(BindingContext is AppointmentTimeSlot appt) || IsApptTray)
                return;

            appt.SelectApptCommand.Execute(appt);
        }

        #region Drag/Drop Properties

        /// <summary>
        /// All three drag/drop commands are optional. Each handler checks for null before running
        /// one.
        /// </summary>
        public static readonly BindableProperty AppointmentDragStartCommandProperty = BindableProperty.Create(
            nameof(AppointmentDragStartCommand),
            typeof(IAsyncCommand),
            typeof(AppointmentTimeSlotItem));

        public IAsyncCommand AppointmentDragStartCommand
        {
            get => (IAsyncCommand) GetValue(AppointmentDragStartCommandProperty);
            set => SetValue(AppointmentDragStartCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDragCompletedCommandProperty = BindableProperty.Create(
            nameof(AppointmentDragCompletedCommand),
            typeof(IAsyncCommand),
            typeof(AppointmentTimeSlotItem));

        public IAsyncCommand AppointmentDragCompletedCommand
        {
            get => (IAsyncCommand) GetValue(AppointmentDragCompletedCommandProperty);
            set => SetValue(AppointmentDragCompletedCommandProperty, value);
        }

        public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(
            nameof(AppointmentDropCommand),
            typeof(IAsyncCommand<AppointmentDragDropData>),
            typeof(AppointmentTimeSlotItem));

        public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand
        {
            get => (IAsyncCommand<AppointmentDragDropData>) GetValue(AppointmentDropCommandProperty);
            set => SetValue(AppointmentDropCommandProperty, value);
        }

        #endregion

        #region Drag/Drop Handlers

        private void DragGestureRecognizer_DragStarting(object sender, DragStartingEventArgs e)
        {
            if (!(BindingContext is AppointmentTimeSlot apptTimeSlot))
                return;
            

            // The source slot is stored under a key that the drop handler on the target item looks
            // up.
            e.Data.Properties.Add("DragDropAppointment", apptTimeSlot);

            // The handler does not await the start command. Its async run is handed to
            // TaskEx.FireAndForget instead.
            if (AppointmentDragStartCommand != null)
                TaskEx.FireAndForget(async () => await AppointmentDragStartCommand.ExecuteAsync());
        }

        /// <summary>
        /// Runs the optional completed command on the drag source after a drop, in the same
        /// unawaited way.
        /// </summary>
        private void DragGestureRecognizer_DropCompleted(object sender, DropCompletedEventArgs e)
        {
            if (AppointmentDragCompletedCommand != null)
                TaskEx.FireAndForget(async () => await AppointmentDragCompletedCommand.ExecuteAsync());
        }

        /// <summary>
        /// Runs on the item being dropped onto. A drop is acted on only when this item is bound to
        /// a slot and the drag data holds an AppointmentTimeSlot under the shared key.
        /// </summary>
        private void ApptTimeSlotItem_OnDragDrop(object sender, DropEventArgs e)
        {

         
            var targetTimeSlot = BindingContext as AppointmentTimeSlot;

            if (targetTimeSlot != null &&
                e.Data.Properties.TryGetValue("DragDropAppointment",
                    out var apptObject) &&
                apptObject is AppointmentTimeSlot appt)
            {
                // Sends the dragged slot and this target slot together. The task is not awaited,
                // and nothing happens if no drop command is bound.
                AppointmentDropCommand?.ExecuteAsync(new AppointmentDragDropData
                {
                    Appt = appt,
                    TargetTimeSlot = targetTimeSlot
                });
            }
        }

        #endregion
    }
}
