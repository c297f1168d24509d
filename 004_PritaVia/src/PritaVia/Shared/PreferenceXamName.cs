/*
 * Preference keys with explicit numeric values, each tagged with its value type, default text, a
 * flag and the targets it applies to.
 */
using PritaVia.Base;

namespace PritaVia.Shared {
	public enum PreferenceXamName{
		[PreferenceXamInfo(typeof(string), "", false,
			new AlvoNorTarget[] { AlvoNorTarget.Checkin, AlvoNorTarget.Hub }
			)]
		DeviceID=2,
		[PreferenceXamInfo(typeof(long), "0", false, new AlvoNorTarget[] { AlvoNorTarget.Checkin, AlvoNorTarget.Hub })]
		ClinicNum=11,
	}
}
