/*
 * Exposes read-only registration, clinic and version details plus an editable device name for an
 * about screen. When the screen disappears, the view model sends the edited name with the cached
 * and the live device identifiers, plus the clinic number, to the device validation service via
 * ConnectionManager. Failures are reported as an alert or a toast, depending on the exception
 * kind.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using PritaVia.Base;

using RenneRen;
using RenneRen.ConnectionComms;
using RenneRen.ResponseDTOs;
using RenneRen.RequestDTOs;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamPage(4, false)]
    public class AboutVM : ViewModelBase
    {
        public string RegKeyNum => PersistentProperties.RegKeyNum.ToString();

        public string ClinicNum => PreferenceXamCache.Inst.ClinicNum.ToString();

        public string EconnectorVersion => PersistentProperties.EConnectorVersion.ToString();

        /// <summary>
        /// Yields an empty string rather than null when the device reports no version.
        /// </summary>
        public string AppVersion => Injection.Resolve<IDeviceInfo>().GetVersion()?.ToString() ?? "";

        public string DeviceName
        {
            // PersistentProperties.DeviceName is passed as the fallback for the bound property.
            get { return GetBindableProperty(() => DeviceName, PersistentProperties.DeviceName); }
            set { SetBindableProperty(() => DeviceName, value); }
        }

        public string DeviceId
        {
            get
            {
                // Only the patient portal app reads the identifier live from the device; every
                // other app uses the cached DeviceID.
                if(PersistentProperties.AppCur == AlvoNorTarget.PatientPortal)
                {
                    return Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
                }

                return PreferenceXamCache.Inst.DeviceID;
            }
        }

        public override async Task OnDisappearing()
        {
            // The base handling finishes before the network call starts.
            await base.OnDisappearing();

            // The cached and the live identifiers are both sent, so the call gets the previous
            // value alongside the current one.
            string uniqueIdOld = PreferenceXamCache.Inst.DeviceID;
            string uniqueIdCur = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();

            // Debug builds always send the fixed identifier "DEBUG_ID" as the live value.
            if (CodeBase.ODBuild.IsDebug()) uniqueIdCur = "DEBUG_ID";

            // A working modal is shown during the call; web and other exceptions raise an alert,
            // while Xamarin exceptions raise a toast.
            await ConnectionManager.Inst.RunWebMethod(async () =>
            {
                await Injection.Resolve<IDeviceValidation>().SetDeviceNameForDevice(DeviceName, uniqueIdCur, uniqueIdOld, PreferenceXamCache.Inst.ClinicNum);

            }, webEx: async (webEx) => {
                await DisplayAlert("Error", webEx.Message, "Okay");
            }, xamEx: async (xamEx) => {
                Injection.Resolve<IToast>().ShowToastError(xamEx.Message);
            }, exOther: async (ex) => {
                await DisplayAlert("Error", ex.Message, "Okay");
            }, showWorkingModal: true);

        }
    }
}
