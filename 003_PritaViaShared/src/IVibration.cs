namespace PritaVia.Shared
{
	/// <summary>
	/// Device vibration, resolved through injection so each platform supplies its own.
	/// </summary>
	public interface IVibration: PritaVia.Base.IInjectionWeb
	{
		/// <param name="ms">The time, in milliseconds, to vibrate the device.</param>
		void Vibrate(double ms);
	}
}
