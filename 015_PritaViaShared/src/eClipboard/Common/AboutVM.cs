/*
 * Exposes identifying details for display: registration key, clinic number, connector and app
 * versions, and a device ID. Each getter reads its source fresh on every access, and AppVersion
 * falls back to an empty string when no version is returned.
 */
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamPage(4, false)]
    public class AboutVM : ViewModelBase
    {
        public string RegKeyNum => PersistentProperties.RegKeyNum.ToString();
        public string ClinicNum => PreferenceXamCache.Inst.ClinicNum.ToString();
        public string EconnectorVersion => PersistentProperties.EConnectorVersion.ToString();
        public string AppVersion => Injection.Resolve<IDeviceInfo>().GetVersion()?.ToString() ?? "";
        public string DeviceId
        {
            get
            {
                // On iOS the ID comes from the device service, while every other app target uses
                // the cached preference value.
                if (PersistentProperties.AppCur == AlvoNorTarget.XamMobile_iOS)
                {
                    return Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
                }
                return PreferenceXamCache.Inst.DeviceID;
            }
        }
    }
}
