/*
 * A patient detail screen's view model, followed by four binding converters for perio charting
 * cells. When the page is pushed, the view model shows any cached photo and starts a background
 * download of a newer one. It then loads the patient's allergies, prescriptions and appointments
 * and sorts them. Commands let staff call, text or copy a phone number, send email, open eRx, edit
 * the patient or open an appointment. One cancellation token, cancelled when the page is popped,
 * stops late results from the download or the info load from being applied. Each converter takes a
 * list of perio measures and a string parameter, and maps the parsed direction to a surface using
 * the tooth number of its BindableCur.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [SplitPage(true)]
    public class PatientViewVM : ViewModelBase, ISingleSelectionView<PatientX>
    {
        /// <summary>
        /// Invoked only after RefreshPatientInfo has loaded and sorted new patient info. It is not
        /// invoked on failure or when the page was popped during the load.
        /// </summary>
        public Action OnLoaded;
        /// <summary>
        /// Bytes of the photo currently shown; null makes PatientImage fall back to the
        /// placeholder. It is replaced by LoadImageFromCache and by the background download, and
        /// disposed in OnPagePopped.
        /// </summary>
        private MemoryStream _patientMemoryStream;

        public PatientX SelectedItem
        {
            get => GetBindableProperty<PatientX>(() => SelectedItem, null);
            set => SetBindableProperty(() => SelectedItem, value);
        }

        /// <summary>
        /// IsLoading is computed from this value: RefreshPatientInfo sets it to null for the
        /// duration of a load and assigns loaded or previous info afterwards.
        /// </summary>
        [ODBindableProperty(new string[] { nameof(IsLoading) })]
        public PatientInfoX PatientInfo
        {
            get => GetBindableProperty<PatientInfoX>(() => PatientInfo, null);
            set => SetBindableProperty(() => PatientInfo, value);
        }

        public ImageSource PatientImage
        {
            get
            {
                // A null stream means neither the cache nor a download has supplied a photo, so
                // the embedded no-photo image from the ViewModelBase assembly is used.
                if (_patientMemoryStream == null)
                {
                    return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
                }
                // The factory hands back the field's current stream instance rather than a copy.
                return ImageSource.FromStream(() => _patientMemoryStream);
            }
        }

        /// <summary>
        /// The getter always returns null and the setter discards the assigned value, raising only
        /// a change notification, so reading this property back never yields an appointment.
        /// </summary>
        public AppointmentX SelectedAppointment
        {
            get => null;
            set => RaisePropertyChanged(() => SelectedAppointment);
        }

        public bool IsLoading => PatientInfo == null;

        public bool IsErxEnabled => Injection.ResolveCache<MobileCacheX>().IsErxEnabled;

        /// <summary>
        /// Texting needs both a patient with a valid phone and texting enabled in the mobile cache;
        /// with no selected patient it is false.
        /// </summary>
        public bool CanTextPatient
        {
            get
            {
                if (SelectedItem == null)
                {
                    return false;
                }
                return SelectedItem.HasValidPhone && Injection.ResolveCache<MobileCacheX>().HasTextingEnabled;
            }
        }

        /// <summary>
        /// The order matters: the cached photo is shown first, and the cached file name is read
        /// before the download starts so it can be passed to GetPatientPicture. The download runs
        /// fire-and-forget on the thread pool while this method awaits the info load. With no
        /// selected patient nothing is loaded.
        /// </summary>
        public override async Task OnPagePushed()
        {
            if (SelectedItem == null)
            {
                return;
            }
            LoadImageFromCache();
            string previousImageFileName = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(SelectedItem.PatNum);
            // If the view model token is already cancelled, Task.Run does not start the work and
            // the resulting TaskCanceledException is swallowed instead of surfacing.
            TaskEx.FireAndForget(ODException.SwallowTaskCanceledException(Task.Run(() => BeginPatientImageDownload(previousImageFileName), _cancellationTokenVM.Token)));
            await RefreshPatientInfo();
        }

        public override async Task OnPagePopped()
        {
            // Cancelling first makes an in-flight download and RefreshPatientInfo skip applying
            // their results after the page is gone.
            _cancellationTokenVM.Cancel();
            _patientMemoryStream?.Dispose();
        }

        /// <summary>
        /// CanTextPatient is checked again because the command can run even when texting is
        /// unavailable. An empty string from PromptForPhone means no valid phone or a cancelled
        /// prompt.
        /// </summary>
        public IAsyncCommand TextTappedCommand => SetCommandReentranceBlockAsync(() => TextTappedCommand, async () =>
        {
            if (!CanTextPatient)
            {
                return;
            }
            string phoneNumber = await PromptForPhone();
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }
            await OpenTextForPhoneNumber(phoneNumber);
        });

        /// <summary>
        /// Unlike texting, calling does not depend on CanTextPatient; it only needs a chosen
        /// number.
        /// </summary>
        public IAsyncCommand PhoneTappedCommand => SetCommandReentranceBlockAsync(() => PhoneTappedCommand, async () =>
        {
            string phoneNumber = await PromptForPhone();
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }
            await CallPhoneNumber(phoneNumber);
        });

        /// <summary>
        /// When texting is not possible, tapping a number dials it directly without a menu;
        /// otherwise an action sheet offers call, text or copy.
        /// </summary>
        public IAsyncCommand<string> PhoneNumberTappedCommand => SetCommandReentranceBlockAsync<string>(() => PhoneNumberTappedCommand, async (string phoneNumber) =>
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }
            if (!CanTextPatient)
            {
                await CallPhoneNumber(phoneNumber);
                return;
            }
            string text = "Text";
            string call = "Call";
            string copy = "Copy";
            // The option strings double as the tags, so result.Tag is compared with the same local
            // strings to pick the action.
            ActionSheetResult<string> result = await DisplayActionSheet<string>(phoneNumber, new List<string> { call, text, copy }, null, null, "Cancel");
            if (result.IsCancelled)
            {
                return;
            }
            if (result.Tag == call)
            {
                await CallPhoneNumber(phoneNumber);
            }
            else if (result.Tag == text)
            {
                await OpenTextForPhoneNumber(phoneNumber);
            }
            else if (result.Tag == copy)
            {
                await Xamarin.Essentials.Clipboard.SetTextAsync(phoneNumber);
                Injection.Resolve<IToast>().ShowToastSuccess("Copied to clipboard", ToastLength.Short);
            }
        });

        /// <summary>
        /// A malformed number stops here with an alert. Otherwise the number is formatted, an
        /// existing conversation with that formatted number is reused, or a new one is built with
        /// the selected patient's number and display name. The Messages tab is selected before the
        /// conversation view is initialized.
        /// </summary>
        private async Task OpenTextForPhoneNumber(string phoneNumber)
        {
            if (!PhoneNumberUtils.IsValidPhoneNumber(phoneNumber, true))
            {
                await DisplayAlert("Incorrect Phone Number Format", "The selected phone number is not in the correct format. Please modify the patient's phone number.", "Cancel");
                return;
            }
            string formattedPhoneNumber = PhoneNumberUtils.FormatPhoneNumber(phoneNumber, true);
            ConversationItem conversation = await DataInterfaceAbs<ConversationItem>.FindOne(x => x.PhoneNumber == formattedPhoneNumber);
            conversation = conversation ?? new ConversationItem(formattedPhoneNumber, SelectedItem.PatNum, SelectedItem.DisplayFirstName + " " + SelectedItem.LName, true);
            NavigationManager.Inst.SetCurrentTabbedPage(TabPageTitles.Messages);
            await SmsManager.Inst.InitConversationView(conversation, true);
        }

        /// <summary>
        /// Any exception from launching the tel: URI is swallowed, so a failed launch leaves the
        /// page as it is and shows no alert.
        /// </summary>
        private Task CallPhoneNumber(string number)
        {
            return ODException.SwallowAnyException(async () =>
            {
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri("tel:" + number));
            });
        }

        /// <summary>
        /// Returns an empty string when there is no selected patient, the patient has no valid
        /// phone, or the sheet is cancelled. Each non-empty home, work and mobile number is offered
        /// with a label, and the label is stripped from the chosen entry.
        /// </summary>
        private async Task<string> PromptForPhone()
        {
            if (!(SelectedItem?.HasValidPhone ?? false))
            {
                return "";
            }
            List<string> listPhones = new List<string>();
            if (!string.IsNullOrEmpty(SelectedItem.HmPhone))
            {
                listPhones.Add("Home: " + SelectedItem.HmPhone);
            }
            if (!string.IsNullOrEmpty(SelectedItem.WkPhone))
            {
                listPhones.Add("Work: " + SelectedItem.WkPhone);
            }
            if (!string.IsNullOrEmpty(SelectedItem.WirelessPhone))
            {
                listPhones.Add("Mobile: " + SelectedItem.WirelessPhone);
            }
            ActionSheetResult<string> result = await DisplayActionSheet<string>("Select Phone Number", listPhones, null, null, "Cancel");
            if (result.IsCancelled)
            {
                return "";
            }
            // Strips the label up to the first ": ". For example, "Work: 5551234" gives IndexOf 4
            // and start 6, so the result is "5551234".
            int start = result.Tag.IndexOf(": ") + 2;
            return result.Tag.Substring(start, result.Tag.Length - start);
        }

        /// <summary>
        /// The previous info is kept so it can be restored if the load is cancelled or throws.
        /// PatientInfo is set to null first so IsLoading turns true while the load runs.
        /// </summary>
        private async Task RefreshPatientInfo()
        {
            PatientInfoX tempInfo = PatientInfo;
            try
            {
                PatientInfoX infoLocal = null;
                PatientInfo = null;
                await ConnectionManager.Inst.RunUntilCompletion(async () =>
                {
                    infoLocal = await Injection.Resolve<IPatientInfo>().GetPatientInfoForPat(SelectedItem);
                });
                // A popped page restores the previous info and skips sorting, OnLoaded and the
                // alert.
                if (_cancellationTokenVM.IsCancellationRequested)
                {
                    PatientInfo = tempInfo;
                    return;
                }
                // Null allergy descriptions are replaced before sorting, so entries without a
                // definition show a label and sort alphabetically under it.
                infoLocal.ListAllergies.ForEach(x => x.AllergyDefDescription = x.AllergyDefDescription ?? "Allergy Def Not Found");
                infoLocal.ListAllergies = infoLocal.ListAllergies.OrderBy(x => x.AllergyDefDescription).ToList();
                // Prescriptions are ordered oldest start date first, and appointments newest
                // first.
                infoLocal.ListPrescriptions = infoLocal.ListPrescriptions.OrderBy(x => x.RxDateStart).ToList();
                infoLocal.ListAppointments = infoLocal.ListAppointments.OrderByDescending(x => x.AptDateTime).ToList();
                PatientInfo = infoLocal;
                RaisePropertyChanged(() => PatientInfo.ListPrescriptions);
                OnLoaded?.Invoke();
            }
            catch (Exception)
            {
                PatientInfo = tempInfo;
                // After the page is popped a failure is silent; otherwise the user gets an error
                // alert and keeps the previous info.
                if (!_cancellationTokenVM.IsCancellationRequested)
                {
                    await DisplayAlert("Error", "Unable to load patient information.", "OK");
                }
            }
        }

        /// <summary>
        /// A null appointment is ignored; otherwise the appointment page is pushed with the
        /// selected patient.
        /// </summary>
        public IAsyncCommand<AppointmentX> AppointmentSelectedCommand => SetCommandReentranceBlockAsync<AppointmentX>(() => AppointmentSelectedCommand, async (AppointmentX appt) =>
        {
            if (appt == null)
            {
                return;
            }
            await NavigationManager.Inst.PushAsync(new AppointmentViewPage(appt, SelectedItem), false);
        });

        /// <summary>
        /// Any exception from launching the mailto: URI is swallowed, including a failure to build
        /// the Uri from the patient's email inside the lambda.
        /// </summary>
        public IAsyncCommand EmailTappedCommand => SetCommandReentranceBlockAsync(() => EmailTappedCommand, async () =>
        {
            await ODException.SwallowAnyException(async () =>
            {
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri("mailto:" + SelectedItem.Email));
            });
        });

        /// <summary>
        /// Nothing happens unless eRx is enabled. An employee user must pick one of the eRx
        /// clinician providers; other users keep provNum 0. The refresh callback lets the eRx page
        /// reload this patient's info.
        /// </summary>
        public IAsyncCommand ErxTappedCommand => SetCommandReentranceBlockAsync(() => ErxTappedCommand, async () =>
        {
            if (!IsErxEnabled)
            {
                return;
            }
            long provNum = 0;
            if (Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee)
            {
                List<ProviderX> listErxProviders = Injection.ResolveCache<ProviderCache>().GetAllProviders(false).Where(x => x.IsErxClinician).ToList();
                // With no eRx clinician providers, a warning toast is shown and no page opens.
                if (listErxProviders.IsNullOrEmpty())
                {
                    Injection.Resolve<IToast>().ShowToastWarning("No Erx providers found...", ToastLength.Short);
                    return;
                }
                ProviderX provider = await ViewManager.GetProviderSelection(listErxProviders);
                if (provider == null)
                {
                    return;
                }
                provNum = provider.ProvNum;
            }
            await NavigationManager.Inst.PushAsync(new ErxViewPage(SelectedItem, provNum, async () => await RefreshPatientInfo()), false);
        });

        public IAsyncCommand EditPatientCommand => SetCommandReentranceBlockAsync(() => EditPatientCommand, async () =>
        {
            await NavigationManager.Inst.PushAsync(new PatientEditPage(SelectedItem), false);
        });

        /// <summary>
        /// Whatever the image cache returns for this patient replaces the current stream; a null
        /// result makes PatientImage show the placeholder.
        /// </summary>
        private void LoadImageFromCache()
        {
            MemoryStream stream = Injection.ResolveCache<ImageCache<long, string>>().GetImage(SelectedItem.PatNum);
            _patientMemoryStream = stream;
            RaisePropertyChanged(() => PatientImage);
        }

        /// <summary>
        /// Runs on a background thread. Download errors are swallowed, and a null result or a
        /// popped page leaves the photo unchanged. A downloaded picture is stored in the cache with
        /// its file name under the patient's PatNum, then swapped in on the main thread.
        /// </summary>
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
            if (imageInfo == null || _cancellationTokenVM.IsCancellationRequested)
            {
                return;
            }
            Injection.ResolveCache<ImageCache<long, string>>().StoreImage(SelectedItem.PatNum, imageInfo.Item1, imageInfo.Item2);
            // The stream field and the change notification are updated on the UI thread because
            // this method runs on the thread pool.
            Device.BeginInvokeOnMainThread(() =>
            {
                _patientMemoryStream = new MemoryStream(imageInfo.Item1);
                RaisePropertyChanged(() => PatientImage);
            });
        }
    }

    /// <summary>
    /// Returns the value of one perio measurement cell. The bound value must be a List of
    /// PerioMeasureX, and the string parameter is parsed into a sequence and a direction. The
    /// direction becomes a surface through the tooth number of BindableCur. Bad input throws rather
    /// than returning a fallback value.
    /// </summary>
    public class GetPerioValueConverter : ODConverterAbs
    {
        /// <summary>
        /// A bindable property, so the current tooth object can be supplied from a XAML binding,
        /// one-way by default.
        /// </summary>
        public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(GetPerioValueConverter), null, BindingMode.OneWay);

        public PerioToothBindable BindableCur { get => (PerioToothBindable)GetValue(BindableCurProperty); set => SetValue(BindableCurProperty, value); }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var perioMeasures = value as List<PerioMeasureX>;
            if (!(value is List<PerioMeasureX>)) throw new ApplicationException("Passed null or incorrect type into HasBleedingFlagConverter.");

            var s = parameter as string;
            if (s == null) throw new ApplicationException("Passed a non-string as the parameter for HasBleedingFlagConverter.");
            if (!PerioToothBindable.TryGetSequenceAndDirection(s, out PerioSequenceType sequence, out PerioDirection direction)) throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + s + " in HasBleedingFlagConverter.");

            return PerioToothBindable.GetSurfaceValue(perioMeasures, PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, direction), sequence);
        }
    }

    /// <summary>
    /// Reports whether the measures carry a bleeding flag on one surface. The parameter is parsed
    /// into a direction and a flag instead of a sequence, and the surface again comes from
    /// BindableCur's tooth number.
    /// </summary>
    public class HasBleedingFlagConverter : ODConverterAbs
    {
        public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(HasBleedingFlagConverter), null, BindingMode.OneWay);

        public PerioToothBindable BindableCur { get => (PerioToothBindable)GetValue(BindableCurProperty); set => SetValue(BindableCurProperty, value); }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var perioMeasures = value as List<PerioMeasureX>;
            if (!(value is List<PerioMeasureX>)) throw new ApplicationException("Passed null or incorrect type into HasBleedingFlagConverter.");

            var s = parameter as string;
            if (s == null) throw new ApplicationException("Passed a non-string as the parameter for HasBleedingFlagConverter.");
            if (!PerioToothBindable.TryGetDirectionAndBleeding(s, out PerioDirection direction, out BleedingFlags flag)) throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + s + " in HasBleedingFlagConverter.");
            
            return PerioToothBindable.HasBleedingFlag(perioMeasures, flag, PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, direction));
        }
    }

    /// <summary>
    /// Reports whether a measurement cell is shown in red, as decided by
    /// PerioToothBindable.IsValueRed for the surface and sequence parsed from the parameter.
    /// </summary>
    public class IsValueRedConverter : ODConverterAbs
    {
        public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(IsValueRedConverter), null, BindingMode.OneWay);

        public PerioToothBindable BindableCur { get => (PerioToothBindable)GetValue(BindableCurProperty); set => SetValue(BindableCurProperty, value); }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var perioMeasures = value as List<PerioMeasureX>;
            if (!(value is List<PerioMeasureX>)) throw new ApplicationException("Passed null or incorrect type into IsValueRedConverter.");

            var s = parameter as string;
            if (s == null) throw new ApplicationException("Passed a non-string as the parameter for IsValueRedConverter.");
            if (!PerioToothBindable.TryGetSequenceAndDirection(s, out PerioSequenceType sequence, out PerioDirection direction)) throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + s + " in IsValueRedConverter.");

            return PerioToothBindable.IsValueRed(perioMeasures, PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, direction), sequence);
        }
    }

    /// <summary>
    /// A cell counts as selected only when the bound bool is true, the parameter's sequence equals
    /// BindableCur.SequenceCur, and the parameter's surface for this tooth equals
    /// BindableCur.SurfaceCur. Unlike the other converters, it checks BindableCur for null before
    /// using it.
    /// </summary>
    public class IsPerioCellSelectedConverter : ODConverterAbs
    {
        public static BindableProperty BindableCurProperty = BindableProperty.Create(nameof(BindableCur), typeof(PerioToothBindable), typeof(IsPerioCellSelectedConverter), null, BindingMode.OneWay);
        public PerioToothBindable BindableCur { get => (PerioToothBindable)GetValue(BindableCurProperty); set => SetValue(BindableCurProperty, value); }


        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (BindableCur == null) throw new ApplicationException("BindableCur is null in IsPerioCellSelectedConverter.");

            bool isSelected;
            // Only a boxed bool is accepted; null or any other type throws.
            if (value is bool b) isSelected = b;
            else throw new ApplicationException("Passed null or incorrect type into IsPerioCellSelectedConverter.");

            var param = parameter as string;
            if (param == null) throw new ApplicationException("Passed a non-string as the parameter for IsPerioCellSelectedConverter.");
            if (!PerioToothBindable.TryGetSequenceAndDirection(param, out PerioSequenceType sequence, out PerioDirection direction)) throw new ApplicationException("Unable to parse surface and bleeding flag from input: " + param + " in IsPerioCellSelectedConverter.");

            return isSelected && sequence == BindableCur.SequenceCur && PerioToothBindable.GetSurfaceForDirection(BindableCur.ToothNum, direction) == BindableCur.SurfaceCur;
        }
    }
}
