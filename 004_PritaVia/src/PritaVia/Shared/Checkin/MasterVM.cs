/*
 * Validates the device session each time the page is pushed, behind a loading page. The outcome
 * goes into static ValidationResult and CanTakePhoto, which CheckinVM reads. An invalid device
 * replaces the main page with a failure page. A valid one checks the camera and reinitializes the
 * root check-in view model. Push registration and the push handler are set up in either case.
 */
using System.Threading.Tasks;
using CodeBase;
using PritaVia.Base;
using RenneRen;
using WeldaNex.WebTypes;
using Plugin.Media;
using Xamarin.Forms;

namespace PritaVia.Shared.Checkin {
    public class MasterVM:ViewModelBase {
        public override async Task OnPagePushed() {
            await PerformSessionValidation();
        }

		public async Task PerformSessionValidation() {
			await ShowLoadingPage("Validating Session...");
			try {
                // Logging out later will unregister the device from push, with errors discarded.
                LogoutEvents.SetVersionedLogout(async _ => {
					await ODException.SwallowAnyException(async () => {
						await Injection.Resolve<IDeviceValidation>().UnregisterDeviceForPush();
					});
                });
                string deviceName=Injection.Resolve<IDeviceInfo>().GetDeviceName();
                string deviceIdOld=PreferenceXamCache.Inst.DeviceID;
                string deviceIdCur=Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
                // Debug builds report a fixed device ID instead of the real one.
                if(ODBuild.IsDebug()) {
                    deviceIdCur="DEBUG_ID";
                }

                // Starts as invalid, so a failed call leaves the device invalid. error and details
                // are set only when the call throws, so an invalid result from the server gives
                // empty text.
                ValidationResult=new ValidationResultX {IsDeviceValid=false};
                string error="";
                string details="";
                try {
                    ValidationResult = await Injection.Resolve<IDeviceValidation>().IsDeviceValid(deviceName,deviceIdCur,deviceIdOld, PreferenceXamCache.Inst.ClinicNum);
                    // The stored ID is updated only after a successful call; the next validation
                    // sends it as the old ID.
                    PreferenceXamCache.Inst.DeviceID=deviceIdCur;
                }catch(System.Exception e) {
                    error="Could not connect to database. "
                     +"Make sure that your eConnector is running.";
                    details = e.Message;
                }

                await ODException.SwallowAnyException(async () => {
                    await Injection.Resolve<IDeviceValidation>().RegisterDeviceForPush();
                });

                if(!ValidationResult.IsDeviceValid) {
                    ValidationFailedPage page=new ValidationFailedPage();
                    page.GetViewModel<ValidationFailedVM>().Help=error;
                    page.GetViewModel<ValidationFailedVM>().Details=details;
                    NavigationManager.Inst.MainPage=page;
                }else {
                    // When media initialization returns false, CanTakePhoto keeps its previous
                    // value.
                    if(await CrossMedia.Current.Initialize()) {
                        CanTakePhoto=CrossMedia.IsSupported
                            &&CrossMedia.Current.IsTakePhotoSupported
                            &&CrossMedia.Current.IsCameraAvailable;
                    }

                    CheckinPage rootNav=NavigationManager.Inst.GetRootNavigationPage() as CheckinPage;
                    if(rootNav!=null) {
                        CheckinVM checkinVM=rootNav.BindingContext as CheckinVM;
                        if(checkinVM!=null) {
                            checkinVM.Reinitialize();
                        }
                    }
                }

                // Each push, including queued ones, is processed on the main thread without being
                // awaited.
                PushManager.RegisterHandlerAndHandleQueue(item => {
                    TaskEx.FireAndForget(Device.InvokeOnMainThreadAsync(async () => {
                        await PushProcessor.ProcessPushNotification(item);
                    }));
                });
			} finally {
				await HideLoadingPage();
			}
		}

        /// <summary>
        /// Static, so every view model reads the result of the most recent validation.
        /// </summary>
        public static ValidationResultX ValidationResult=new ValidationResultX();
        public static bool CanTakePhoto=false;
        public MasterVM() {}
    }
}
