namespace PritaVia.Shared.Controls {
	public partial class BlockoutTimeSlot {
		///<summary>The Xamarin.Forms color of a System.Drawing color, such as a blockout's stored ARGB color.</summary>
		private static Xamarin.Forms.Color ColorToXamColor(System.Drawing.Color color) {
			return Xamarin.Forms.Color.FromRgba(color.R,color.G,color.B,color.A);
		}
	}
}
