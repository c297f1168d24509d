/*
 * Backs a page that shows a patient's eRx web page and can open it in the device browser. When the
 * page is pushed, it fetches the URL for the patient and provider override and stores it in
 * DoseSpotUrl, which reads as the placeholder until then. Each web navigation sets
 * DidLoadUrlSuccessfully once that URL differs from the placeholder. When the page is popped, it
 * syncs the patient's medication changes and then runs the caller's leaving callback.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(CachePage.Memory)]
    public class ErxViewVM:ViewModelBase
    {
        private const string _placeholderUrl="https://google.com";

        private readonly Action OnLeaving;

        public PatientX Patient { get => GetBindableProperty<PatientX>(()=>Patient); set=>SetBindableProperty<PatientX>(()=>Patient,value); }

        /// <summary>
        /// Until a fetched URL is set, this returns the placeholder, which WebNavigatedCommand uses
        /// as its "nothing loaded yet" marker.
        /// </summary>
        public string DoseSpotUrl { get=>GetBindableProperty<string>(()=>DoseSpotUrl,_placeholderUrl);
            set=>SetBindableProperty<string>(()=>DoseSpotUrl,value); }

        public bool IsCurUserEmployee => Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee;

        /// <summary>
        /// If true, the WebView has loaded something other than the placeholder page.
        /// </summary>
        public bool DidLoadUrlSuccessfully { get =>GetBindableProperty<bool>(()=>DidLoadUrlSuccessfully);
            set => SetBindableProperty<bool>(()=>DidLoadUrlSuccessfully,value);
        }

        /// <summary>
        /// Sent with the patient number when the URL is requested.
        /// </summary>
        public long ProvNumOverride { get; set; }

        public ErxViewVM(PatientX patient, long provNum,Action onLeaving)
        {
            Patient = patient;
            ProvNumOverride = provNum;
            OnLeaving = onLeaving;
        }

        public override async Task OnPagePushed()
        {
            try
            {
                string doseSpotUrl = null;
                await ConnectionManager.Inst.RunUntilCompletion(async () =>
                {
                    // A null patient sends patient number 0.
                    var url = await Injection.Resolve<IPatientInfo>().GetDoseSpotUrlForPat(Patient?.PatNum??0, ProvNumOverride);
                    doseSpotUrl = url;
                });
                // Assigned only after the whole request finishes, so an exception leaves the
                // previous value in place.
                DoseSpotUrl = doseSpotUrl;
            }
            catch (XamException ex)
            {
                // XamException messages are shown as they are; any other failure gets the generic
                // text below.
                SetError(ex.Message, null);
            }
            catch (Exception)
            {
                SetError("Unable to get eRx URL. Please try again.", null);
            }
        }

        public override async Task OnPagePopped()
        {
            if (Patient != null)
            {
                string error = null;
                // Runs only when a patient is set; each failure kind has its own handler instead
                // of throwing.
                await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Refreshing patient data...", async () =>
                {
                    await Injection.Resolve<IPatientInfo>().SyncChangesFromDoseSpot(Patient.PatNum);
                }, async (WebException webEx) =>
                {
                    error = "A connection error occurred while syncing medication from DoseSpot.";
                }, async (XamException xamEx) =>
                {
                    error = xamEx.Message;
                }, async (ex) =>
                {
                    error = "An unknown error occurred while syncing medication from DoseSpot.";
                });
            }
            // Runs after any sync attempt, including when there is no patient.
            OnLeaving?.Invoke();
        }

        public IAsyncCommand OpenInBrowserCommand =>SetCommandReentranceBlockAsync(()=>OpenInBrowserCommand, async()=>{
            // Guards against new Uri throwing on a null or empty string.
            if (string.IsNullOrEmpty(DoseSpotUrl))
            {
                return;
            }

            await Launcher.OpenAsync(new Uri(DoseSpotUrl));
        });

        public IAsyncCommand WebNavigatedCommand => SetCommand(()=>WebNavigatedCommand,()=>{
            // Checks the stored URL, not the navigated address, and never sets the flag back to
            // false.
            if (DoseSpotUrl != _placeholderUrl)
            {
                DidLoadUrlSuccessfully = true;
            }
        });

    }
}
