/*
 * Injectable contract with one method that vibrates the device for a double duration.
 */
using PritaVia.Base;

namespace PritaVia.Shared
{
	public interface IVibration : IInjectionWeb
	{
		void Vibrate(double ms);
	}
}
