/*
 * Holds fixed Xamarin.Forms colours as static readonly fields. They are built once, when the class
 * is first used, and XAML reads them by reference.
 */
using Xamarin.Forms;

namespace PritaVia.Base.Colors {
	///<summary>The mobile app's colours for x:Static.</summary>
	public static class Colors {
		public static readonly Color MobileAppContrastColor=Color.FromHex("#0085BA");
		public static readonly Color MobileAppHighlightColor=Color.FromHex("#B3E5FC");
		public static readonly Color MobileAppNavTextColor=Color.White;
		public static readonly Color MobileAppRowColor=Color.FromHex("#F5F5F5");
	}
}
