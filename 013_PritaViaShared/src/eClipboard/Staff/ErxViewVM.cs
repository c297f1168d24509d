/*
 * Fetches a patient's URL when the page is pushed, exposes it to a web view or the device browser,
 * and records whether a real page finished navigating. The fetched URL replaces a placeholder
 * default, which lets the navigation handler tell the placeholder load from the real one.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class ErxViewVM : ViewModelBase
	{
		private const string _placeholderUrl = "https://google.com";

		public PatientX Patient
		{
			get { return GetBindableProperty(() => Patient, (PatientX)null); }
			set { SetBindableProperty(() => Patient, value); }
		}

		public string DoseSpotUrl
		{
			// Until the lookup assigns a value, binding reads the placeholder constant.
			get { return GetBindableProperty(() => DoseSpotUrl, _placeholderUrl); }
			set { SetBindableProperty(() => DoseSpotUrl, value); }
		}

		public bool IsCurUserEmployee
		{
			get { return Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee; }
		}

		public bool DidLoadUrlSuccessfully
		{
			get { return GetBindableProperty(() => DidLoadUrlSuccessfully, false); }
			set { SetBindableProperty(() => DidLoadUrlSuccessfully, value); }
		}

		/// <summary>
		/// Sent with the patient number to the URL lookup.
		/// </summary>
		public long ProvNumOverride { get; set; }

		public ErxViewVM(PatientX patient, long provNum)
		{
			Patient = patient;
			ProvNumOverride = provNum;
		}

		public override async Task OnPagePushed()
		{
			try
			{
				string doseSpotUrl = null;
				await ConnectionManager.Inst.RunUntilCompletion(async () =>
				{
					doseSpotUrl = await Injection.Resolve<IPatientInfo>().GetDoseSpotUrlForPat(Patient.PatNum, ProvNumOverride);
				});
				DoseSpotUrl = doseSpotUrl;
			}
			catch (XamException e)
			{
				SetError(e.Message, null);
			}
			catch (Exception)
			{
				SetError("Unable to get eRx URL. Please try again.", null);
			}
		}

		public IAsyncCommand OpenInBrowserCommand => SetCommand(() => OpenInBrowserCommand, () =>
		{
			// The lookup may have set a null or empty URL.
			if (string.IsNullOrEmpty(DoseSpotUrl))
			{
				return;
			}
			Device.OpenUri(new Uri(DoseSpotUrl));
		});

		public IAsyncCommand WebNavigatedCommand => SetCommand(() => WebNavigatedCommand, () =>
		{
			// Navigation to the placeholder doesn't count as success.
			if(DoseSpotUrl == _placeholderUrl)
			{
				return;
			}
			DidLoadUrlSuccessfully = true;
		});
	}
}
