/*
 * Declares the bottom tooth's bindable properties: the tooth it draws and the colors of its
 * plaque, calculus, bleeding and suppuration marks.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	///<summary>The bottom tooth's properties, which part 003's piece registers in its static constructor and no part declares.</summary>
	public partial class PerioToothBottom {
		/// <summary>
		/// These fields are not readonly and are null until registration assigns them; each
		/// accessor below goes through GetValue and SetValue, so bindings, styles and XAML can set
		/// the values.
		/// </summary>
		public static BindableProperty ToothProperty;
		public static BindableProperty PlaqueColorProperty;
		public static BindableProperty CalculusColorProperty;
		public static BindableProperty BleedingColorProperty;
		public static BindableProperty SuppurationColorProperty;

		public PerioToothBindable Tooth {
			get { return (PerioToothBindable)GetValue(ToothProperty); }
			set { SetValue(ToothProperty,value); }
		}

		public Color PlaqueColor {
			get { return (Color)GetValue(PlaqueColorProperty); }
			set { SetValue(PlaqueColorProperty,value); }
		}

		public Color CalculusColor {
			get { return (Color)GetValue(CalculusColorProperty); }
			set { SetValue(CalculusColorProperty,value); }
		}

		public Color BleedingColor {
			get { return (Color)GetValue(BleedingColorProperty); }
			set { SetValue(BleedingColorProperty,value); }
		}

		public Color SuppurationColor {
			get { return (Color)GetValue(SuppurationColorProperty); }
			set { SetValue(SuppurationColorProperty,value); }
		}
	}
}
