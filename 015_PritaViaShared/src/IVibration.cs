using PritaVia.Base;

namespace PritaVia.Shared
{
    /// <summary>
    /// Interace for vibration.
    /// </summary>
    public interface IVibration:IInjectionWeb
    {
		/// <summary>
		/// Generate a vibration for a certain timeframe
		/// </summary>
		/// <param name="ms">Timeframe in milliseconds</param>
	    void Vibrate(double ms);
    }
}
