/*
 * Passes vibration requests straight to Xamarin.Essentials, with the duration in milliseconds.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace PritaVia.Shared {
    public class Vibration : IVibration {
        public void Vibrate(double ms) {
            Xamarin.Essentials.Vibration.Vibrate(ms);
        }
    }
}
