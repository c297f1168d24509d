/*
 * View model for a staff page that loads an eRx web address for one patient and provider when the
 * page is pushed. It shows a placeholder address until the fetched one is set. When the page is
 * popped, it syncs medication changes for the patient and then runs the caller's leaving callback.
 * A command opens the current address in the device browser.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(10, false)]
    public class ErxViewVM : PritaVia.Base.ViewModelBase
    {
        /// <summary>
        /// The DoseSpotUrl getter returns this until a fetched address is set, and
        /// WebNavigatedCommand compares against it to tell a real load from the placeholder load.
        /// </summary>
        private const string _placeholderUrl = "https://google.com";

        public PatientX Patient
        {
            get => GetBindableProperty(() => Patient, default(PatientX));
            set => SetBindableProperty(() => Patient, value);
        }

        public string DoseSpotUrl
        {
            get => GetBindableProperty(() => DoseSpotUrl, _placeholderUrl);
            set => SetBindableProperty(() => DoseSpotUrl, value);
        }

        public bool IsCurUserEmployee => Injection.ResolveCache<MobileCacheX>(). IsCurUserEmployee;

        public bool DidLoadUrlSuccessfully
        {
            get => GetBindableProperty(() => DidLoadUrlSuccessfully, false);
            set => SetBindableProperty(() => DidLoadUrlSuccessfully, value);
        }

        private Action OnLeaving = null;

        public long ProvNumOverride { get; set; }
        /// <summary>
        /// provNum becomes ProvNumOverride, which is sent with the patient number when fetching the
        /// address.
        /// </summary>
        public ErxViewVM(PatientX patient, long provNum, Action onLeaving)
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
                await ConnectionManager.Inst.RunUntilCompletion(async ()=>
                {
                    // A null Patient sends 0 as the patient number.
                    doseSpotUrl = (await Injection.Resolve<IPatientInfo>().GetDoseSpotUrlForPat(Patient?.PatNum ?? 0, ProvNumOverride));
                });

                // Reached only when the fetch finishes without throwing; on an error the previous
                // address stays bound.
                DoseSpotUrl = doseSpotUrl;
            }
            catch (XamException xam)
            {
                // The exception's own message is shown here, while any other exception gets the
                // generic text below.
                SetError(xam.Message, null);
            }
            catch(Exception)
            {
                SetError("Unable to get eRx URL. Please try again.", null);
            }
        }

        public override async Task OnPagePopped()
        {
            // Syncing runs only when there is a patient, but OnLeaving runs in every case, after
            // the awaited sync.
            if (Patient != null)
            {
                string error = null;
                await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Refreshing patient data...", async ()=>
                {
                    await Injection.Resolve<IPatientInfo>().SyncChangesFromDoseSpot(Patient.PatNum);
                },
                async (webEx) =>
                {
                    error = "A connection error occurred while syncing medication from DoseSpot.";
                },
                async (xamEx) =>
                {
                    error = xamEx.Message;
                },
                async (ex) =>
                {
                    error = "An unknown error occurred while syncing medication from DoseSpot.";
                }, false);

            }
            OnLeaving?.Invoke();
        }

        public IAsyncCommand OpenInBrowserCommand => SetCommandReentranceBlockAsync(() => OpenInBrowserCommand, async () =>
        {

            // An empty address is skipped so that no Uri is built from it.
            if (string.IsNullOrEmpty(DoseSpotUrl)) return;
            await Launcher.OpenAsync(new Uri(DoseSpotUrl));
        });

        public IAsyncCommand WebNavigatedCommand => SetCommand(() => WebNavigatedCommand, () =>
        {
            // if the DoseSpotUrl is not the placeholder url
            if ((DoseSpotUrl != _placeholderUrl))
            {
                DidLoadUrlSuccessfully = true;
            }
        });
    }
}
