/*
 * A XAML-compiled view whose HourHeight value lives in a bindable property, so XAML markup and
 * data bindings can set it and the getter reads it back through GetValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.Controls;
using PritaVia.Base;
using static PritaVia.Shared.Controls.ControlHelper;
using WeldaNex;

namespace PritaVia.Shared.Controls{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Operatory : ContentViewBase {
		public double HourHeight {
			get {return (double)GetValue(HourHeightProperty);}
			set {SetValue(HourHeightProperty,value);}
		}
		/// <summary>
		/// The value is 70.0 until something sets it, and OneWay makes bindings that give no mode
		/// of their own carry changes from the source into this view only.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty =
			BindableProperty.Create("HourHeight",typeof(double),typeof(Operatory),70.0,BindingMode.OneWay);
		
		public Operatory() {
			InitializeComponent();
		}
	}
}
