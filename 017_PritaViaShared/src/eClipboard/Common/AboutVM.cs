/*
 * Shows the registration key, clinic, eConnector version, app version and device identifiers, and
 * lets the user edit the device name. Each time the page disappears, it sends the device name, the
 * current and cached unique ids and the clinic number through the connection manager. Web and
 * general errors appear as alerts and Xamarin errors as a toast. In debug builds the current id is
 * replaced by a fixed placeholder.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using RenneRen;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamPage(XamPageTypes.Page, false)]
	public class AboutVM : ViewModelBase
	{
		public string RegKeyNum => PersistentProperties.RegKeyNum.ToString();
		public string ClinicNum => PreferenceXamCache.Inst.ClinicNum.ToString();
		public string EconnectorVersion => PersistentProperties.EConnectorVersion.ToString();

		public string DeviceName 
		{
			// Falls back to the persisted device name until a value has been set through the
			// binding.
			get => GetBindableProperty<string>(() => DeviceName, PersistentProperties.DeviceName);
			set => SetBindableProperty<string>(() => DeviceName, value);
		}

		public string AppVersion 
		{ 
			get => Injection.Resolve<IDeviceInfo>().GetVersion()?.ToString() ?? "";
		}

		public string DeviceId 
		{ 
			get
			{
				// The eConnector app reads the id live from the device; other apps use the id
				// cached in preferences.
				if (PersistentProperties.AppCur == AlvoNorTarget.eConnector)
					return Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
				else
					return PreferenceXamCache.Inst.DeviceID;
			}
		}


		/// <summary>
		/// Runs on every disappearance, so the name is sent even when it was not edited.
		/// </summary>
		public override async Task OnDisappearing()
		{
			await base.OnDisappearing();
			// Both ids are passed so the call gets the id stored in the cache as well as the one
			// the device reports now.
			var uniqueIdOld = PreferenceXamCache.Inst.DeviceID;
			var uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
			if (ODBuild.IsDebug())
				uniqueIdCur = "DEBUG_ID";

			await ConnectionManager.Inst.RunWebMethod(
				async () =>
				{
					await Injection.Resolve<IDeviceValidation>().SetDeviceNameForDevice(DeviceName, uniqueIdCur, uniqueIdOld, PreferenceXamCache.Inst.ClinicNum);
				},
				async (webEx) =>
				{
					await DisplayAlert("Error", webEx.Message, "Okay");                  
				},
				async (xamEx) =>
				{
					Injection.Resolve<IToast>().ShowToastError(xamEx.Message, ToastLength.Short);
				},
				async (ex) =>
				{
					await DisplayAlert("Error", ex.Message, "Okay");
				}, showError: true);


		}

	}
}
