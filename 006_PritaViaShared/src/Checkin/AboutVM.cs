/*
 * Exposes read-only text properties, each recomputed on every get from persistent properties, a
 * preference cache or an injected device-info service.
 */
using WeldaNex;
using Xamarin.Forms;

namespace PritaVia.Shared.Checkin
{
	public class AboutVM : PritaVia.Base.ViewModelBase
	{
		public string RegKeyNum => PritaVia.Base.PersistentProperties.RegKeyNum.ToString();
		public string ClinicNum => PreferenceXamCache.Inst.ClinicNum.ToString();
		public string EconnectorVersion => PritaVia.Base.PersistentProperties.EConnectorVersion.ToString() ;
		/// <summary>
		/// Resolves the device-info service on each read; a null version becomes an empty string.
		/// </summary>
		public string AppVersion =>  PritaVia.Base.Injection.Resolve<PritaVia.Base.IDeviceInfo>().GetVersion()?.ToString() ?? "";
		public string DeviceId => PreferenceXamCache.Inst.DeviceID ;
	}
}
