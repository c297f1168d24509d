/*
 * Draws a tappable time-slot cell and keeps its two lines, line1 and line2, pointing along the
 * cell's diagonals whenever the cell's size changes. It also forwards taps to the bound slot's
 * select command. The line geometry is published through the two Rectangle properties, which keep
 * their defaults until the cell first gets a non-zero size.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentTimeSlotItem : AbsoluteLayout
	{
		/// <summary>
		/// Defaults to 70, and each change runs HourHeightPropertyChanged.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = 
			BindableProperty.Create(nameof(HourHeight), typeof(double), 
				typeof(AppointmentTimeSlotItem), 70d, BindingMode.OneWay, null, HourHeightPropertyChanged);
		public static readonly BindableProperty Line1RectangleProperty = 
			BindableProperty.Create(nameof(Line1Rectangle), typeof(Rectangle), 
				typeof(AppointmentTimeSlotItem), new Rectangle(.5, 0, 1, 1));
		public static readonly BindableProperty Line2RectangleProperty = 
			BindableProperty.Create(nameof(Line2Rectangle), typeof(Rectangle), 
				typeof(AppointmentTimeSlotItem), new Rectangle(.5, 1, 1, 1));
		/// <summary>
		/// When true, taps on the cell are ignored.
		/// </summary>
		public static readonly BindableProperty IsApptTrayProperty = 
			BindableProperty.Create(nameof(IsApptTray), typeof(bool), 
				typeof(AppointmentTimeSlotItem), false);

		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}
		public bool IsApptTray
		{
			get { return (bool)GetValue(IsApptTrayProperty); }
			set { SetValue(IsApptTrayProperty, value); }
		}
		public Rectangle Line1Rectangle
		{
			get { return (Rectangle)GetValue(Line1RectangleProperty); }
			set { SetValue(Line1RectangleProperty, value); }
		}
		public Rectangle Line2Rectangle
		{
			get { return (Rectangle)GetValue(Line2RectangleProperty); }
			set { SetValue(Line2RectangleProperty, value); }
		}

		static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((AppointmentTimeSlotItem)bindable).HourHeight = (double)newValue;
		}

		public AppointmentTimeSlotItem()
		{
			InitializeComponent();
			SizeChanged += (sender, args) =>
			{
				// Skipped before layout, since a zero Width would make lineWidth infinite.
				if (Width > 0 && Height > 0)
				{
					var angle0 = 2.0 * Math.PI - Math.Atan(Width / Height);
					// This works out to atan(Width/Height) in degrees minus 270. For a 30x40 cell,
					// atan(0.75) is 36.87°, so angle is -233.13°. As a line direction that is
					// -53.13°, matching one diagonal, and line2's opposite rotation matches the
					// other.
					var angle = 90.0 - angle0 * 180.0 / Math.PI;
					line1.Rotation = angle;
					line2.Rotation = -angle;

					var diagonal = Math.Sqrt(Math.Pow(Width, 2) + Math.Pow(Height, 2));
					// The diagonal as a multiple of Width: a 30x40 cell gives 50/30, about 1.67.
					var lineWidth = diagonal / Width;
					Line1Rectangle = new Rectangle(.5, 0, lineWidth, 1);
					Line2Rectangle = new Rectangle(.5, 1, lineWidth, 1);
				}
			};
		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			var bindingContext = BindingContext as AppointmentTimeSlot;
			// Nothing happens when the context isn't an AppointmentTimeSlot or the cell sits in
			// the tray.
			if (bindingContext == null || IsApptTray)
			{
				return;
			}
			// The slot itself is passed as the command parameter.
			bindingContext.SelectApptCommand.Execute(parameter: bindingContext);
		}
	}
}
