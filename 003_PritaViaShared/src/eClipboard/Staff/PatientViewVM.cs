/*
 * View model for one patient's detail page. On push, it shows the cached photo at once and starts
 * a background photo download. It then awaits the patient info, which it sorts before binding. Its
 * commands call, text, email, copy numbers and open appointment, eRx and edit pages for
 * SelectedItem. One cancellation token is shared by the refresh and the download, and popping the
 * page cancels it so late results are dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	[SplitPage(true)]
	public class PatientViewVM : ViewModelBase, ISingleSelectionView<PatientX> {
		public PatientX SelectedItem { get => GetBindableProperty(() => SelectedItem); set => SetBindableProperty(() => SelectedItem, value); }

		[ODBindableProperty("IsLoading")]
		public PatientInfoX PatientInfo { get => GetBindableProperty(() => PatientInfo); set => SetBindableProperty(() => PatientInfo, value); }

		//Used so we don't dispose the stream when used with the image source. Only dispose when we request a *new* image stream is used.
		private MemoryStream _patientMemoryStream = null;

		/// <summary>
		/// Falls back to an embedded placeholder image while no stream is held. Otherwise the
		/// factory hands back the current stream.
		/// </summary>
		public ImageSource PatientImage {
			get {
				if(_patientMemoryStream == null) {
					return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
				}
				return ImageSource.FromStream(() => _patientMemoryStream);
			}
		}

		/// <summary>
		/// The getter always reads null, so a tapped appointment never stays selected; selection is
		/// handled by AppointmentSelectedCommand instead.
		/// </summary>
		public AppointmentX SelectedAppointment {
			get {
				return null;
			}
			//We must have a setter in order for the a single forms bind like {Binding .} to work. When the list changes (SetListSelectable) it will set this back to null.
			set {
				RaisePropertyChanged(() => SelectedAppointment);
			}
		}


		//For when data is pushed
		public Action OnLoaded = null;

		public PatientViewVM() {

		}

		#region Bindables
		/// <summary>
		/// Derived from PatientInfo: true from the moment RefreshPatientInfo clears it until new
		/// info is set.
		/// </summary>
		public bool IsLoading {
			get => PatientInfo == null;
		}

		public bool IsErxEnabled {
			get => Injection.ResolveCache<MobileCacheX>().IsErxEnabled;
		}

		public bool CanTextPatient {
			get {
				if(SelectedItem == null) {
					return false;
				}
				//Call to resolve if off a ui thread which is very expensive. Only call it if texting is valid.
				return SelectedItem.HasValidPhone && Injection.ResolveCache<MobileCacheX>().HasTextingEnabled;
			}
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Does nothing without a patient. The cached image is shown first. The download gets the
		/// cached file name and runs unawaited under the view model token, so the page does not
		/// wait on it. Only the info refresh is awaited.
		/// </summary>
		public async override Task OnPagePushed() {
			if(SelectedItem == null) {
				return;
			}

			LoadImageFromCache();

			String previousImageFileName = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(SelectedItem.PatNum);
			TaskEx.FireAndForget(ODException.SwallowTaskCanceledException(Task.Run(() => BeginPatientImageDownload(previousImageFileName), _cancellationTokenVM.Token)));

			await RefreshPatientInfo();
		}

		/// <summary>
		/// Cancelling first makes any in-flight refresh or download discard its result instead of
		/// touching disposed state.
		/// </summary>
		public async override Task OnPagePopped() {
			_cancellationTokenVM.Cancel();
			_patientMemoryStream?.Dispose();
		}
		#endregion

		#region Commands
		/// <summary>
		/// Leaves early when texting is unavailable. An empty prompt result means there was no
		/// phone or the user cancelled.
		/// </summary>
		public IAsyncCommand TextTappedCommand => SetCommandReentranceBlockAsync(() => TextTappedCommand, async () => {
			if(!CanTextPatient) {
				return;
			}
			string phoneToText = await this.PromptForPhone();
			if(string.IsNullOrEmpty(phoneToText)) {
				return;
			}
			await OpenTextForPhoneNumber(phoneToText);
		});

		public IAsyncCommand PhoneTappedCommand => SetCommandReentranceBlockAsync(() => PhoneTappedCommand, async () => {
			string phoneToCall = await PromptForPhone();
			if(string.IsNullOrEmpty(phoneToCall)) {
				return;
			}
			await this.CallPhoneNumber(phoneToCall);
		});

		/// <summary>
		/// Without texting, a tap dials straight away. Otherwise the tapped action sheet tag is
		/// matched against the Call, Text and Copy labels.
		/// </summary>
		public IAsyncCommand<string> PhoneNumberTappedCommand => SetCommandReentranceBlockAsync<string>(() => PhoneNumberTappedCommand, async phoneNumber => {
			if(string.IsNullOrEmpty(phoneNumber)) {
				return;
			}
			//if phoneNumber isn't texting valid pop up the call dialog right away. If it was valid, prompt to text or call.
			if(!CanTextPatient) {
				await this.CallPhoneNumber(phoneNumber);
				return;
			}
			string text = "Text";
			string call = "Call";
			string copy = "Copy";

			var result = await DisplayActionSheet(phoneNumber, new List<string>() { call, text, copy }, null, null, "Cancel");
			if(result.IsCancelled) {
				return;
			}
			if(result.Tag == call) {
				await CallPhoneNumber(phoneNumber);
			}
			else if(result.Tag == text) {
				await OpenTextForPhoneNumber(phoneNumber);
			}
			else if(result.Tag == copy) {
				await Clipboard.SetTextAsync(phoneNumber);
				Injection.Resolve<IToast>().ShowToastSuccess("Copied to clipboard");
			}
		});


		/// <summary>
		/// Rejects numbers that fail validation with country code enforced. The formatted form is
		/// used for the lookup, so an existing conversation for that number is reused. A new one is
		/// built with the patient's name only when none is found. The Messages tab is selected
		/// before the conversation view is opened.
		/// </summary>
		private async Task OpenTextForPhoneNumber(string phoneNumber) {
			if(!PhoneNumberUtils.IsValidPhoneNumber(phoneNumber, enforceCountryCode: true)) {
				await DisplayAlert("Incorrect Phone Number Format", "The selected phone number is not in the correct format. Please modify the patient's phone number.", "Cancel");
				return;
			}
			string formattedPhoneNumber = PhoneNumberUtils.FormatPhoneNumber(phoneNumber, enforceCountryCode: true);
			ConversationItem existing = await ConversationItem.FindOne(x => x.PhoneNumber == formattedPhoneNumber);
			existing = existing ?? new ConversationItem(formattedPhoneNumber, SelectedItem.PatNum, SelectedItem.DisplayFirstName + " " + SelectedItem.LName, true);

			//If we got to tapping this, SelectedItem is not null
			NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Messages);
			await SmsManager.Inst.InitConversationView(existing);
		}

		/// <summary>
		/// Dials through a tel: URI. Any failure to launch is swallowed, so nothing is shown to the
		/// user.
		/// </summary>
		private Task CallPhoneNumber(string number) {
			return ODException.SwallowAnyException(async () => {
				await Launcher.OpenAsync(new Uri("tel:" + number));
			});
		}

		//This will just return the number if there is only one valid phone number, otherwise pops up a window asking which one to use.
		private async Task<string> PromptForPhone() {
			// Returns an empty string when there is no patient or no valid phone. Callers treat
			// that the same as a cancelled prompt.
			if(SelectedItem?.HasValidPhone != true) {
				return "";
			}

			//The phone number after splitting on the prefix such as "Mobile: 5555555555". This makes the text that's visible to not contain the raw number
			List<string> listPhoneNumbersWithPrefix = new List<string>();
			if(!string.IsNullOrEmpty(SelectedItem.HmPhone)) {
				listPhoneNumbersWithPrefix.Add("Home: " + SelectedItem.HmPhone);
			}
			if(!string.IsNullOrEmpty(SelectedItem.WkPhone)) {
				listPhoneNumbersWithPrefix.Add("Work: " + SelectedItem.WkPhone);
			}
			if(!string.IsNullOrEmpty(SelectedItem.WirelessPhone)) {
				listPhoneNumbersWithPrefix.Add("Mobile: " + SelectedItem.WirelessPhone);
			}


			var resultWhichPhone = await DisplayActionSheet("Select Phone Number", listPhoneNumbersWithPrefix, null, null, "Cancel");
			if(resultWhichPhone.IsCancelled) {
				return "";
			}
			// Strips the prefix. For example, the tag "Home: 1234567" has ": " at index 4, so the
			// start is 6 and the length is 13 − 6 = 7, which gives "1234567".
			return resultWhichPhone.Tag.Substring(resultWhichPhone.Tag.IndexOf(": ") + 2, resultWhichPhone.Tag.Length - (resultWhichPhone.Tag.IndexOf(": ") + 2));
		}

		/// <summary>
		/// Clears PatientInfo so IsLoading turns true, then fetches through RunUntilCompletion. If
		/// the page was popped meanwhile, the previous info is restored. Any exception is
		/// swallowed, and in that case PatientInfo stays null.
		/// </summary>
		private async Task RefreshPatientInfo() {
			try {
				PatientInfoX infoLocal = null;
				PatientInfoX tempInfo = PatientInfo;
				PatientInfo = null;

				await ConnectionManager.Inst.RunUntilCompletion(async () => {
					infoLocal = await Injection.Resolve<IPatientInfo>().GetPatientInfoForPat(SelectedItem);
				});
				if(_cancellationTokenVM.IsCancellationRequested) {
					PatientInfo = tempInfo;
					return;
				}
				// Missing allergy descriptions are filled in before sorting, so those entries
				// display and sort under the placeholder text.
				infoLocal.ListAllergies.ForEach(x => x.AllergyDefDescription = x.AllergyDefDescription ?? "Allergy Def Not Found");
				infoLocal.ListAllergies = infoLocal.ListAllergies.OrderBy(x => x.AllergyDefDescription).ToList();
				// Prescriptions are sorted oldest start date first, and appointments newest first.
				infoLocal.ListPrescriptions = infoLocal.ListPrescriptions.OrderBy(x => x.RxDateStart).ToList();
				infoLocal.ListAppointments = infoLocal.ListAppointments.OrderByDescending(x => x.AptDateTime).ToList();

				PatientInfo = infoLocal;
				RaisePropertyChanged(() => PatientInfo.ListPrescriptions);

				// OnLoaded fires only after a refresh that succeeds and is not cancelled.
				OnLoaded?.Invoke();
			}
			catch(Exception ) {}
		}

		/// <summary>
		/// Null arrives when nothing was picked and is ignored.
		/// </summary>
		public IAsyncCommand<AppointmentX> AppointmentSelectedCommand => SetCommandReentranceBlockAsync<AppointmentX>(() => AppointmentSelectedCommand, async appt => {
			if(appt == null) {
				return;
			}
			await NavigationManager.Inst.PushAsync(new AppointmentViewPage(appt, SelectedItem));
		});

		/// <summary>
		/// Email launch failures, including a missing address, are swallowed.
		/// </summary>
		public IAsyncCommand EmailTappedCommand => SetCommandReentranceBlockAsync(() => EmailTappedCommand, async () => {
			await ODException.SwallowAnyException(async () => {
				await Launcher.OpenAsync(new Uri("mailto:" + SelectedItem.Email));
			});
		});

		/// <summary>
		/// A provider number of 0 is sent for non-employee users. Employees must pick an eRx
		/// clinician, or the command stops. The page receives a callback that reruns
		/// RefreshPatientInfo.
		/// </summary>
		public IAsyncCommand ErxTappedCommand => SetCommandReentranceBlockAsync(() => ErxTappedCommand, async () => {
			if(!IsErxEnabled) {
				return;
			}
			long provNum = 0;
			//If the authtoken is an Employee userId, we need to prompt to select an hq prov to send the request as.
			if(Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee) {
				List<ProviderX> listProviders = Injection.ResolveCache<ProviderCache>().GetAllProviders().Where(x => x.IsErxClinician).ToList();
				if(listProviders.IsNullOrEmpty()) {
					Injection.Resolve<IToast>().ShowToastWarning("No Erx providers found...");
					return;
				}
				var provider = await ViewManager.GetProviderSelection(listProviders);
				if(provider == null) {
					return;
				}
				provNum = provider.ProvNum;
			}
			await NavigationManager.Inst.PushAsync(new ErxViewPage(SelectedItem, provNum, async () => await RefreshPatientInfo()));
		});

		public IAsyncCommand EditPatientCommand => SetCommandReentranceBlockAsync(() => EditPatientCommand, async () => {
			await NavigationManager.Inst.PushAsync(new PatientEditPage(SelectedItem));
		});
		#endregion

		#region Cache
		/// <summary>
		/// The cached stream may be null, in which case PatientImage shows the placeholder.
		/// </summary>
		private void LoadImageFromCache() {
			var image = Injection.ResolveCache<ImageCache<long, string>>().GetImage(SelectedItem.PatNum);
			_patientMemoryStream = image;
			RaisePropertyChanged(() => PatientImage);
		}

		/// <summary>
		/// Runs off the UI thread. Failures are swallowed, and nothing changes when no image came
		/// back or the page was popped. The new file name is stored with the bytes, so the next
		/// push passes it as previousImageFileName.
		/// </summary>
		private async Task BeginPatientImageDownload(string oldFileName) {
			Tuple<byte[], string> imageInfo = null;
			try {
				await ConnectionManager.Inst.RunUntilCompletion(async () => {
					imageInfo = await Injection.Resolve<IPatientInfo>().GetPatientPicture(SelectedItem.PatNum, oldFileName);
				});
			}
			catch(Exception ) {}
			if(imageInfo == null || _cancellationTokenVM.IsCancellationRequested) {
				return;
			}
			Injection.ResolveCache<ImageCache<long, string>>().StoreImage(SelectedItem.PatNum, imageInfo.Item1, imageInfo.Item2);
			// The stream swap and change notification are marshalled to the main thread because
			// the image binding reads the stream there.
			Device.BeginInvokeOnMainThread(() => {
				_patientMemoryStream = new MemoryStream(imageInfo.Item1);
				RaisePropertyChanged(() => PatientImage);
			});
		}

		#endregion
	}
}
