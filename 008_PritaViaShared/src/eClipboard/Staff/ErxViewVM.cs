/*
 * View model for a staff page that shows a patient's eRx web page. When the page is pushed, it
 * fetches the patient's URL through the resolved IPatientInfo service, inside ConnectionManager's
 * RunUntilCompletion wrapper, and stores it in DoseSpotUrl. One command opens that URL in the
 * device browser. Another sets DidLoadUrlSuccessfully after navigation.
 */
using System;


using RenneRen;

using PritaVia.Base;


namespace PritaVia.Shared.eClipboard.Staff
{
    public class ErxViewVM : ViewModelBase
    {
        /// <summary>
        /// Initial value of DoseSpotUrl until the fetch assigns one; WebNavigatedCommand compares
        /// against it to ignore the placeholder's own navigation.
        /// </summary>
        const string _placeholderUrl = "https://google.com";

        public PatientX Patient { get { return GetBindableProperty(() => Patient, default(PatientX)); } set { SetBindableProperty(() => Patient, value); } }
        public string DoseSpotUrl { get { return GetBindableProperty(() => DoseSpotUrl, _placeholderUrl); } set { SetBindableProperty(() => DoseSpotUrl, value); } }

        public bool IsCurUserEmployee { get { return CacheManager.Inst.MobileCacheX.IsCurUserEmployee; } }

        public bool DidLoadUrlSuccessfully { get { return GetBindableProperty(() => DidLoadUrlSuccessfully, default(bool)); } set { SetBindableProperty(() => DidLoadUrlSuccessfully, value); } }

        public ErxViewVM(PatientX patient) : base()
        {
            Patient = patient;
        }

        public override async System.Threading.Tasks.Task OnPagePushed()
        {
            try
            {
                string url = null;

                await ConnectionManager.Inst.RunUntilCompletion(async () =>
                {
                    url = await Injection.Resolve<IPatientInfo>().GetDoseSpotUrlForPat(Patient.PatNum);
                });

                // Assigned only after the call returns, so a thrown exception leaves the previous
                // URL in place; a null result is stored as is.
                DoseSpotUrl = url;
            }
            catch (XamException ex)
            {
                // XamException messages are shown directly; any other exception gets the generic
                // retry message below.
                SetError(ex.Message);
            }
            catch (Exception)
            {
                SetError("Unable to get eRx URL. Please try again.");
            }
        }

        public IAsyncCommand OpenInBrowserCommand
        {
            get
            {
                return SetCommand(() => OpenInBrowserCommand, () => 
                {
                    // Guards against a null or empty URL, such as a null fetch result, which new
                    // Uri would reject.
                    if (string.IsNullOrEmpty(DoseSpotUrl)) 
                    {
                        return;
                    }

                    Xamarin.Forms.Device.OpenUri(new Uri(DoseSpotUrl)); 
                });
            }
        }

        public IAsyncCommand WebNavigatedCommand
        {
            get
            {
                return SetCommand(() => WebNavigatedCommand, () =>
                {
                    if (DoseSpotUrl == _placeholderUrl) 
                    {
                        return;
                    }

                    // Nothing in this class sets the flag back to false.
                    DidLoadUrlSuccessfully = true;
                });
            }
        }
    }
}
