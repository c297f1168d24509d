/*
 * Forwards vibration requests, in milliseconds, to Xamarin.Essentials.
 */
namespace PritaVia.Shared {
	public class Vibration : IVibration {
		public void Vibrate(double ms) {
			Xamarin.Essentials.Vibration.Vibrate(ms);
		}
	}
}
