/*
 * A StackLayout control, whose layout is defined in its XAML, that exposes a bindable HourHeight
 * value defaulting to 70.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlockoutTimeSlotItem : StackLayout
	{

		/// <summary>
		/// Binds one-way from the source, and the change callback below runs when the stored value
		/// changes.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight",
			typeof(double),
			typeof(BlockoutTimeSlotItem),
			70.0,
			BindingMode.OneWay, propertyChanged: HourHeightPropertyChanged);

		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		/// <summary>
		/// Writes newValue back through the property, which already holds that value when this
		/// runs.
		/// </summary>
		static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
		}

		public BlockoutTimeSlotItem()
		{
			InitializeComponent();
		}
	}
}
