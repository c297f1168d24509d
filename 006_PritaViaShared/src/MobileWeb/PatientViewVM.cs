/*
 * Backs a patient detail page. When the page is pushed, it shows any cached photo at once, starts
 * a background download of a newer photo, and loads the patient's info record, sorting its lists
 * before publishing it. Popping the page cancels the shared view-model token, which both the
 * download and the info load check before changing state, and disposes the current image stream.
 * Commands send phone, text, email, eRx, edit and appointment taps to the dialer, an SMS
 * conversation or a pushed page, and each one goes through the base class's re-entrance block.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using System.Collections.Generic;

namespace PritaVia.Shared.MobileWeb
{
    [SplitPage(true)]
    public class PatientViewVM : ViewModelBase, ISingleSelectionView<PatientX>
    {
        /// <summary>
        /// Invoked only after PatientInfo has been assigned, so it does not run if the load throws
        /// or the page was popped first.
        /// </summary>
        public Action OnLoaded;

        /// <summary>
        /// Null means the bundled no-photo resource is shown; otherwise holds the photo bytes from
        /// the cache or from the latest download.
        /// </summary>
        private MemoryStream _patientMemoryStream;

        public PatientX SelectedItem
        {
            get => GetBindableProperty(() => SelectedItem);
            set => SetBindableProperty(() => SelectedItem, value);
        }

        [ODBindableProperty(new[] { nameof(IsLoading) })]
        public PatientInfoX PatientInfo
        {
            get => GetBindableProperty(() => PatientInfo);
            set => SetBindableProperty(() => PatientInfo, value);
        }

        public ImageSource PatientImage
        {
            get
            {
                if (_patientMemoryStream == null)
                {
                    return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
                }

                // The lambda reads the field when the image source calls it, so it returns
                // whichever stream is current at that moment.
                return ImageSource.FromStream(() => _patientMemoryStream);
            }
        }

        public AppointmentX SelectedAppointment
        {
            // The getter always returns null and the setter ignores the value and only raises a
            // change, so a bound selection reads back as none after each tap.
            get => null;
            set => RaisePropertyChanged(() => SelectedAppointment);
        }

        /// <summary>
        /// Stays true if the info load throws, because the catch leaves PatientInfo unset.
        /// </summary>
        public bool IsLoading => PatientInfo == null;

        public bool IsErxEnabled => CacheManager.Inst.MobileCacheX.IsErxEnabled;

        public bool CanTextPatient
        {
            get
            {
                if (SelectedItem == null)
                    return false;

                return SelectedItem.HasValidPhone && CacheManager.Inst.MobileCacheX.HasTextingEnabled;
            }
        }

        public override async Task OnPagePushed()
        {
            if (SelectedItem == null)
                return;

            LoadImageFromCache();
            // The file name recorded for the cached image is passed to the download so
            // GetPatientPicture receives it with the patient number.
            string previousImageFileName = CacheManager.Inst.PatImagesCache.GetInformation(SelectedItem.PatNum);
            // Not awaited, so the photo download runs on the thread pool alongside the info load;
            // a cancellation exception from the token is swallowed.
            TaskEx.FireAndForget(Task.Run(() => BeginPatientImageDownload(previousImageFileName), _cancellationTokenVM.Token)
                .SwallowTaskCanceledException());

            try
            {
                PatientInfoX infoLocal = null;
                await ConnectionManager.Inst.RunUntilCompletion(async () =>
                {
                    infoLocal = (await Injection.Resolve<IPatientInfo>().GetPatientInfoForPat(SelectedItem));
                });

                // If the page was popped while waiting, nothing is assigned and OnLoaded is not
                // raised.
                if (_cancellationTokenVM.IsCancellationRequested)
                    return;

                //Empty Lookup
                infoLocal.ListAllergies.ForEach(x =>
                {
                    // Filling in null descriptions gives every allergy display text and sorts
                    // these entries under that text instead of first as nulls.
                    x.AllergyDefDescription = x.AllergyDefDescription ?? "Allergy Def Not Found";
                });
                infoLocal.ListAllergies = infoLocal.ListAllergies.OrderBy(x => x.AllergyDefDescription).ToList();
                // Prescriptions are listed oldest start date first, while appointments below are
                // listed newest first.
                infoLocal.ListPrescriptions = infoLocal.ListPrescriptions.OrderBy(x => x.RxDateStart).ToList();
                infoLocal.ListAppointments = infoLocal.ListAppointments.OrderByDescending(x => x.AptDateTime).ToList();
                PatientInfo = infoLocal;
                OnLoaded?.Invoke();
            }
            catch (Exception)
            {
            }


        }

        public override async Task OnPagePopped()
        {
            // Cancelling first lets a download or info load that finishes later skip its updates.
            _cancellationTokenVM.Cancel();

            _patientMemoryStream?.Dispose();
        }

        public IAsyncCommand TextTappedCommand => SetCommandReentranceBlockAsync(() => TextTappedCommand, async () =>
        {
            if (!CanTextPatient)
                return;

            // An empty result means the patient has no valid phone or the sheet was cancelled.
            string text = await PromptForPhone();

            if (string.IsNullOrEmpty(text))
                return;

            await OpenTextForPhoneNumber(text);
        });

        public IAsyncCommand PhoneTappedCommand => SetCommandReentranceBlockAsync(() => PhoneTappedCommand, async () =>
        {
            string text = await PromptForPhone();

            if (string.IsNullOrEmpty(text))
                return;

            await CallPhoneNumber(text);
        });

        public IAsyncCommand<string> PhoneNumberTappedCommand => SetCommandReentranceBlockAsync<string>(() => PhoneNumberTappedCommand, async (phoneNumber) =>
        {
            if (string.IsNullOrEmpty(phoneNumber))
                return;

            // When texting is unavailable, the tapped number is dialed directly without offering a
            // choice.
            if (!CanTextPatient)
            {
                await CallPhoneNumber(phoneNumber);
                return;
            }

            string text = "Text";
            string call = "Call";

            ActionSheetResult<string> result = await DisplayActionSheet(phoneNumber, new List<string> { call, text });
            if (result.IsCancelled)
                return;

            // The tag is compared with the same two strings that were offered in the sheet.
            if (result.Tag == call)
            {
                await CallPhoneNumber(phoneNumber);
            }
            else if (result.Tag == text)
            {
                await OpenTextForPhoneNumber(phoneNumber);
            }
        });

        private async Task OpenTextForPhoneNumber(string phoneNumber)
        {
            if (!PhoneNumberUtils.IsValidPhoneNumber(phoneNumber, true))
            {
                // The number is not dialed or texted; the user only gets the alert.
                await DisplayAlert("Incorrect Phone Number Format", "The selected phone number is not in the correct format. Please modify the patient's phone number.", "Cancel");
                return;
            }

            string formattedPhoneNumber = PhoneNumberUtils.FormatPhoneNumber(phoneNumber, true);
            // An existing conversation is reused when its stored number equals the formatted one;
            // otherwise a new item is built with the patient number and "first last" name.
            var convoItem = await ConversationItems.FindOne(x => x.PhoneNumber == formattedPhoneNumber);
            convoItem = (convoItem ?? new ConversationItem(formattedPhoneNumber, SelectedItem.PatNum,
                SelectedItem.DisplayFirstName + " " + SelectedItem.LName, true));

            // Switches to the Messages tab before opening the conversation page.
            NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Messages);
            await SmsManager.Inst.OpenConversationPage(convoItem);
        }

        private Task CallPhoneNumber(string number)
        {
            // Any exception from the launcher is swallowed, so a device that cannot dial simply
            // does nothing.
            return ODException.SwallowAnyException(async () => { await Launcher.OpenAsync("tel:" + number); });
        }

        private async Task<string> PromptForPhone()
        {
            if (SelectedItem?.HasValidPhone != true)
                return "";

            // Only non-empty numbers are offered, each prefixed with a label that is removed after
            // selection.
            List<string> phoneNumbers = new List<string>();
            if (!string.IsNullOrEmpty(SelectedItem.HmPhone))
                phoneNumbers.Add("Home: " + SelectedItem.HmPhone);

            if (!string.IsNullOrEmpty(SelectedItem.WkPhone))
                phoneNumbers.Add("Work: " + SelectedItem.WkPhone);

            if (!string.IsNullOrEmpty(SelectedItem.WirelessPhone))
                phoneNumbers.Add("Mobile: " + SelectedItem.WirelessPhone);

            var result = await DisplayActionSheet("Select Phone Number", phoneNumbers);

            if (result.IsCancelled)
                return "";
            // Takes the text after the first ": ". For "Home: 555-0100" (length 14), IndexOf gives
            // 4, so the start is 6 and the length is 8, yielding "555-0100".
            return result.Tag.Substring(result.Tag.IndexOf(": ") + 2, result.Tag.Length - (result.Tag.IndexOf(": ") + 2));
        }

        public IAsyncCommand<AppointmentX> AppointmentSelectedCommand => SetCommandReentranceBlockAsync<AppointmentX>(() => AppointmentSelectedCommand, async (appt) =>
        {
            if (appt == null)
                return;

            await NavigationManager.Inst.PushAsync(new AppointmentViewPage(appt, SelectedItem));
        });

        public IAsyncCommand EmailTappedCommand => SetCommandReentranceBlockAsync(() => EmailTappedCommand, async () =>
        {
            // The launcher exception is swallowed, as for phone calls.
            await ODException.SwallowAnyException(async () => { await Launcher.OpenAsync("mailto:" + SelectedItem.Email); });
        });

        public IAsyncCommand ErxTappedCommand => SetCommandReentranceBlockAsync(() => ErxTappedCommand, async () =>
        {
            if (!IsErxEnabled)
                return;

            await NavigationManager.Inst.PushAsync(new ErxViewPage(SelectedItem));
        });

        public IAsyncCommand EditPatientCommand => SetCommandReentranceBlockAsync(() => EditPatientCommand, async () =>
        {
            await NavigationManager.Inst.PushAsync(new PatientEditPage(SelectedItem));
        });

        private void LoadImageFromCache()
        {
            // When nothing is cached the field becomes null, and PatientImage falls back to the
            // placeholder.
            var document = CacheManager.Inst.PatImagesCache.GetImage(SelectedItem.PatNum);
            _patientMemoryStream = document;
            RaisePropertyChanged(() => PatientImage);
        }

        private async Task BeginPatientImageDownload(string oldFileName)
        {
            Tuple<byte[], string> imageInfo = null;
            try
            {
                await ConnectionManager.Inst.RunUntilCompletion(async () =>
                {
                    imageInfo = await Injection.Resolve<IPatientInfo>().GetPatientPicture(SelectedItem.PatNum, oldFileName);
                });
            }
            catch (Exception)
            {
            }

            // A failed or cancelled download leaves the cached image in place.
            if (imageInfo == null || _cancellationTokenVM.IsCancellationRequested)
                return;

            // The bytes and file name are stored so the next OnPagePushed can show them at once
            // and pass the name back.
            CacheManager.Inst.PatImagesCache.StoreImage(SelectedItem.PatNum, imageInfo.Item1, imageInfo.Item2);

            // The swap and change notification run on the main thread, which updates the bound
            // image.
            Device.BeginInvokeOnMainThread(() =>
            {
                _patientMemoryStream = new MemoryStream(imageInfo.Item1);
                RaisePropertyChanged(() => PatientImage);
            });
        }
    }
}
