/*
 * A StackLayout whose contents come from compiled XAML and which exposes a bindable HourHeight
 * value, 70 by default.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlockoutTimeSlotItem : StackLayout
	{
		/// <summary>
		/// One-way binding by default means bound sources push values into the control but are
		/// never updated from it.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create("HourHeight",
				typeof(double),
				typeof(BlockoutTimeSlotItem),
				70.0, BindingMode.OneWay, null, HourHeightPropertyChanged);
		public double HourHeight { get { return (double)GetValue(HourHeightProperty); } set { SetValue(HourHeightProperty, value); } }
		static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
		}
		public BlockoutTimeSlotItem()
		{
			// Loads the children declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
