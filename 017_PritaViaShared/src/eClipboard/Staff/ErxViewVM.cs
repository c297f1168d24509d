/*
 * Backs a page that shows a patient's DoseSpot eRx web view. When the page is pushed, it fetches
 * the patient's URL using the provider override and stores it in DoseSpotUrl; any failure is
 * reported through SetError. Until that happens, DoseSpotUrl returns the _placeholderUrl constant,
 * and WebNavigatedCommand sets DidLoadUrlSuccessfully only after a navigation while the URL
 * differs from that constant. When the page is popped, it syncs DoseSpot changes for the patient
 * behind a loading message, then invokes the callback given to the constructor.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(NavigationBarVisible = false)]
    public class ErxViewVM : ViewModelBase
    {
        private const string _placeholderUrl = "https://google.com";
        /// <summary>
        /// Callback supplied by the caller; it runs at the end of OnPagePopped whether or not a
        /// patient is set.
        /// </summary>
        private Action OnLeaving;

        public PatientX Patient
        {
            get => GetBindableProperty<PatientX>(() => Patient);
            set => SetBindableProperty(() => Patient, value);
        }

        public string DoseSpotUrl
        {
            get => GetBindableProperty(() => DoseSpotUrl, _placeholderUrl);
            set => SetBindableProperty(() => DoseSpotUrl, value);
        }

        public bool IsCurUserEmployee
        {
            get
            {
                // Read from the resolved cache on every get rather than held by this view model.
                return Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee;
            }
        }

        public bool DidLoadUrlSuccessfully
        {
            get => GetBindableProperty(() => DidLoadUrlSuccessfully, false);
            set => SetBindableProperty(() => DidLoadUrlSuccessfully, value);
        }

        public long ProvNumOverride { get; set; }

        public ErxViewVM(PatientX patient, long provNum, Action onLeaving)
            : base()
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
                    // With no patient, PatNum 0 is sent. The lambda assigns the outer local, so
                    // the result is applied only after RunUntilCompletion returns.
                    doseSpotUrl = await Injection.Resolve<IPatientInfo>().GetDoseSpotUrlForPat(Patient?.PatNum ?? 0, ProvNumOverride);
                });

                DoseSpotUrl = doseSpotUrl;
            }
            catch (XamException xamEx)
            {
                SetError(xamEx.Message);
            }
            catch (Exception)
            {
                // Any other failure gets a fixed message, so exception details are not shown to
                // the user.
                SetError("Unable to get eRx URL. Please try again.");
            }
        }

        public override async Task OnPagePopped()
        {
            if (Patient != null)
            {
                string error = null;

                await ConnectionManager.Inst.RunWebMethodShowLoading(
                    this,
                    "Refreshing patient data...",
                    func: async () =>
                    {
                        await Injection.Resolve<IPatientInfo>().SyncChangesFromDoseSpot(Patient.PatNum);
                    },
                    onWebException: async (WebException webEx) =>
                    {
                        error = "A connection error occurred while syncing medication from DoseSpot.";
                    },
                    onXamException: async (XamException xamEx) =>
                    {
                        error = xamEx.Message;
                    },
                    onException: async (Exception ex) =>
                    {
                        error = "An unknown error occurred while syncing medication from DoseSpot.";
                    },
                    hideLoadingOnError: false
                    );
            }

            // Runs after the awaited sync call returns, and also when Patient is null.
            OnLeaving?.Invoke();
        }

        public IAsyncCommand OpenInBrowserCommand => SetCommandReentranceBlockAsync(() => OpenInBrowserCommand, async () =>
        {
            // A null or empty URL would make the Uri constructor throw, so the command does
            // nothing in that case.
            if (string.IsNullOrEmpty(DoseSpotUrl))
            {
                return;
            }

            await Launcher.OpenAsync(new Uri(DoseSpotUrl));
        });

        public IAsyncCommand WebNavigatedCommand => SetCommand(() => WebNavigatedCommand, () =>
        {
            // Navigation to the default URL does not count as a successful load; for example, if
            // the fetch failed, DoseSpotUrl keeps its default and the flag stays false.
            if (DoseSpotUrl == _placeholderUrl)
            {
                return;
            }

            DidLoadUrlSuccessfully = true;
        });
    }
}
