/*
 * Vibrates the device for the given number of milliseconds through Xamarin.Essentials.
 */
using PritaVia.Base;
using Xamarin.Essentials;

namespace PritaVia.Shared {
	public class Vibration : IVibration, IInjectionWeb {
		public void Vibrate(double ms)
		{
			Xamarin.Essentials.Vibration.Vibrate(ms);
		}
	}
}
