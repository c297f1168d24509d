/*
 * Backs an About page that shows registration, clinic, version and device identifiers from
 * persisted settings and device info. When the page disappears, it sends the possibly edited
 * device name to the server, passing both the current hardware identifier and the cached one.
 */
using CodeBase;
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Common {
	[XamPage(4, false)]
	public class AboutVM : ViewModelBase {

		public string RegKeyNum { get { return PersistentProperties.RegKeyNum.ToString(); } }
		public string ClinicNum { get { return PreferenceXamCache.Inst.ClinicNum.ToString(); } }
		public string EconnectorVersion { get { return PersistentProperties.EConnectorVersion.ToString(); } }
		public string AppVersion { get { return Injection.Resolve<IDeviceInfo>().GetVersion()?.ToString() ?? ""; } }

		public string DeviceName {
			get => GetBindableProperty(() => DeviceName, PersistentProperties.DeviceName);
			set => SetBindableProperty(() => DeviceName, value);
		}

		public string DeviceId {
			get {
				// Only the eClipboard app reads the live hardware identifier here; other apps show
				// the cached DeviceID.
				if(PersistentProperties.AppCur == AlvoNorTarget.eClipboard) {
					return Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
				}
				else {
					return PreferenceXamCache.Inst.DeviceID;
				}
			}
		}

		public override async Task OnDisappearing() {
			await base.OnDisappearing();
			string uniqueIdOld = PreferenceXamCache.Inst.DeviceID;
			string uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
			// Debug builds send a fixed identifier instead of the real one.
			if(ODBuild.IsDebug()) {
				uniqueIdCur = "DEBUG_ID";
			}
			// Failures go to separate handlers by exception kind: the third shows a toast, and the
			// others show an alert.
			await ConnectionManager.Inst.RunWebMethod(async () => {
				await Injection.Resolve<IDeviceValidation>().SetDeviceNameForDevice(DeviceName, uniqueIdCur, uniqueIdOld, PreferenceXamCache.Inst.ClinicNum);
			}, async (webEx) => {
				await DisplayAlert( "Error", webEx.Message, "Okay" );
			}, async (xamEx) => {
				Injection.Resolve<IToast>().ShowToastError(xamEx.Message);
			}, async (ex) => {
				await DisplayAlert( "Error", ex.Message, "Okay" );
			},true);
		}

	}
}
