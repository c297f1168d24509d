/*
 * A XAML-compiled StackLayout control that exposes one bindable double, HourHeight.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldaNex;
using PritaVia.Shared;
using PritaVia.Base;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlockoutTimeSlotItem : StackLayout
	{
		/// <summary>
		/// Defaults to 70 and binds two-way, so a value set on the control flows back to its bound
		/// source.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(BlockoutTimeSlotItem), 70d, BindingMode.TwoWay, null, HourHeightPropertyChanged);

		public double HourHeight
		{
			get { return (double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		/// <summary>
		/// Writes the new value back through the HourHeight setter.
		/// </summary>
		private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
		}

		public BlockoutTimeSlotItem()
		{
			// Loads the paired XAML layout.
			InitializeComponent();
		}
	}
}
