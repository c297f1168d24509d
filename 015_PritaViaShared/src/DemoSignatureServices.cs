/*
 * Pairs real service classes with demo ones behind the same interfaces: code scanning,
 * connectivity, device validation, device page reporting and vibration. The real classes reach the
 * platform through Xamarin.Essentials and the server through MobileAppDeviceXsDto. The demo
 * classes return fixed values, or hand off to the real class in debug builds. DemoFactory supplies
 * random dates, colors and booleans from one shared Random.
 */
using PritaVia.Shared.eClipboard.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZXing;
using PritaVia.Base;
using System.Threading.Tasks;
using RenneRen;
using PritaVia.Shared.eClipboard.Patient;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared
{
    public class DemoFactory
    {
        /// <summary>
        /// One unseeded Random is shared by every helper, so values differ from run to run.
        /// </summary>
        public static Random Rand = new Random();
        /// <summary>
        /// Picks a random day within the window around today and a random time from 8:00 up to just
        /// before 18:00.
        /// </summary>
        public static DateTime GetRandDateTime(int daysBack=0, int daysForward=0)
        {
            DateTime baseDate = DateTime.Today;
            // The upper bound is exclusive, so daysBack 3 and daysForward 2 give Next(-3, 3),
            // which is -3 to +2 days. If daysForward is 0 with daysBack 3, the range is -3 to -1,
            // so today is never picked. When both are 0, Next(0, 0) returns 0, which means today.
            baseDate=baseDate.AddDays(Rand.Next(-daysBack, daysForward <= 0 ? 0 : daysForward + 1));
            // Next(8, 18) gives hours 8 to 17, and NextDouble adds a fraction below one hour.
            return baseDate.AddHours(Rand.Next(8, 18) + Rand.NextDouble());
        }
        public static DateTime GetRandBirthDate()
        {
            DateTime baseDate = DateTime.Today;
            // Next(-70, -5) gives -70 to -6 years. Adding up to 364 days places birth dates
            // between 70 years ago and about 5 years ago.
            baseDate = baseDate.AddYears(Rand.Next(-70, -5));
            return baseDate.AddDays(Rand.Next(0, 365));
        }

        static List<System.Drawing.Color> _colors = new List<System.Drawing.Color>();
        /// <summary>
        /// Fills the color list once, from the public static properties declared on Color, which
        /// are its named colors. It sorts them by their string form so list order does not depend
        /// on reflection order. This replaces the empty list from the field initializer.
        /// </summary>
        static DemoFactory()
        {
            _colors = typeof(System.Drawing.Color)
                .GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly | BindingFlags.Public)
                .Select(c => (System.Drawing.Color)c.GetValue(null, null))
                .OrderBy(x=>x.ToString()).ToList();
        }
        
        public static System.Drawing.Color GetRandColor()
        {
            return _colors[Rand.Next(0, _colors.Count)];
        }
        
        /// <summary>
        /// Next(0, 100) gives 0 to 99, so 50 means a 50 in 100 chance. 0 never returns true and 100
        /// always does.
        /// </summary>
        public static bool GetRandBool(int percentChanceOfTrue = 50)
        {
            return Rand.Next(0, 100) < percentChanceOfTrue;
        }
    }
    /// <summary>
    /// Waits for a QR code from the platform scanner. A code passed to the callback completes the
    /// result source. Whichever task finishes first supplies the returned Result.
    /// </summary>
    public class CodeScanner:IOdCodeScanner
    {
        public async Task<Result> GetScanResult(RenneRen.eActionType targetActionType = eActionType.Unknown)
        {
            var tcs = new TaskCompletionSource<Result>();
            var taskQR = Injection.Resolve<PritaVia.Base.ICodeScanner>().GetMobileCodeScanResult((unlockCode) => tcs.SetResult(new Result(unlockCode, null, null, BarcodeFormat.QR_CODE)));
            var compTask = await Task.WhenAny(taskQR, tcs.Task);
            // If the scanner task finished first, the pending source is canceled so nothing is
            // left waiting on it.
            if (compTask == taskQR)
            {
                tcs.SetCanceled();
            }
            return compTask.Result;
        }
    }
    /// <summary>
    /// Unlock and Signature scans return a fixed code at once without opening the scanner. Every
    /// other action type goes through the same platform scan as CodeScanner.
    /// </summary>
    public class CodeScannerDemo : IOdCodeScanner
    {
        public async Task<Result> GetScanResult(eActionType targetActionType = eActionType.Unknown)
        {
            switch (targetActionType)
            {
                case eActionType.Unlock:
                    return new ZXing.Result("123456", null, null, ZXing.BarcodeFormat.QR_CODE);
                case eActionType.Signature:
                    return new ZXing.Result("123456", null, null, ZXing.BarcodeFormat.QR_CODE);
                case eActionType.Unknown:
                default:
                    var tcs = new TaskCompletionSource<Result>();
                    var taskQR = Injection.Resolve<PritaVia.Base.ICodeScanner>().GetMobileCodeScanResult((unlockCode) => tcs.SetResult(new Result(unlockCode, null, null, BarcodeFormat.QR_CODE)));
                    var compTask = await Task.WhenAny(taskQR, tcs.Task);
                    if (compTask == taskQR)
                    {
                        tcs.SetCanceled();
                    }
                    return compTask.Result;
            }
        }
    }

    public class Connectivity : IConnectivity
   {
      /// <summary>
      /// Static, so it holds only the most recently registered action, and events from any
      /// subscribed instance go to it.
      /// </summary>
      private static Action<object,Xamarin.Essentials.ConnectivityChangedEventArgs> _connectionChangedAction;
      public Xamarin.Essentials.NetworkAccess GetNetworkAccess() {
         return Xamarin.Essentials.Connectivity.NetworkAccess;
      }
      /// <summary>
      /// Stores the action before subscribing so the first event already finds it.
      /// </summary>
      public void RegisterForConnectionChanged(Action<object, Xamarin.Essentials.ConnectivityChangedEventArgs> connectionChangedAction) {
         _connectionChangedAction = connectionChangedAction;
         Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
      }
      /// <summary>
      /// Clears the action and removes this instance's handler from the platform event.
      /// </summary>
      public void UnregisterForConnectionChange() {
         _connectionChangedAction = null;
         Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
      }
      private void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e) {
         // The null check covers events that arrive after the action has been cleared.
         _connectionChangedAction?.Invoke(sender, e);
      }
   }

   /// <summary>
   /// Always reports Internet access and ignores registration, so demo mode acts as if it were
   /// always online.
   /// </summary>
   public class ConnectivityDemo : IConnectivity
   {
      public Xamarin.Essentials.NetworkAccess GetNetworkAccess() {
         return Xamarin.Essentials.NetworkAccess.Internet;
      }
      public void RegisterForConnectionChanged(Action<object, Xamarin.Essentials.ConnectivityChangedEventArgs> connectionChangedAction) {
         return;
      }
      public void UnregisterForConnectionChange() {
         return;
      }
   }

   public class DeviceValidation : IDeviceValidation
   {
      public async Task<RenneRen.ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD) {
                 
         return await MobileAppDeviceXsDto.IsDeviceAllowed_21_2_1(deviceName, uniqueIdCur, uniqueIdOld, clinicNum, isBYOD);
      }
      /// <summary>
      /// Registers with the push service, then sets a callback so a later push ID change registers
      /// again. That later call is not awaited.
      /// </summary>
      public async Task RegisterDeviceForPush() {
         await Injection.Resolve<PritaVia.Base.IPushNotifications>().RegisterDeviceForPush();
         PushManager.OnPushIdChange = () => {
            Injection.Resolve<PritaVia.Base.IPushNotifications>().RegisterDeviceForPush();
         };
      }
      /// <summary>
      /// Besides unregistering, it empties the PushManager queue and drops the re-registration
      /// callback so a later ID change does nothing.
      /// </summary>
      public async Task UnregisterDeviceForPush() {
         await Injection.Resolve<PritaVia.Base.IPushNotifications>().UnregisterDeviceForPush();
         PushManager.ClearQueue();
         PushManager.OnPushIdChange = null;
      }
      /// <summary>
      /// Shows the user validation popup and reads the view model's result after the push
      /// completes. Only an OK result counts as valid.
      /// </summary>
      public async Task<bool> ValidateOdLogin() {
         var vm = new ValidateUserVM();
         var popup = new ValidateUserPage(vm);
         await NavigationManager.Inst.PushPopupAsync(popup, true);
         return vm.Result == MessageBoxResult.OK;
      }
      public async Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
         // An unchanged name returns true with no server call.
         if (deviceName == PersistentProperties.DeviceName)
            return true;
         bool isDeviceSet = await MobileAppDeviceXsDto.UpdateDeviceName_22_2_52(deviceName, uniqueIdCur, uniqueIdOld, clinicNum);
         // The name is stored locally only after the server confirms it, so a failed update leaves
         // the old name in place.
         if (isDeviceSet) {
            PersistentProperties.DeviceName = deviceName;
         }
         return isDeviceSet;
      }
   }
   /// <summary>
   /// Demo device validation: after DemoAbs's Delay it reports a valid device with self check-in
   /// and patient pictures allowed.
   /// </summary>
   public class DeviceValidationDemo : PritaVia.Base.DemoAbs,IDeviceValidation
   {
      public async Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD) {
         await Delay();
         var vr = new ValidationResultX() {
            IsDeviceValid = true,
            AllowPatientPicture = true,
            AllowSelfCheckin = true,
            DoGetFormsOnCheckin = true,
            HasMultiPageCheckin = false,
            MessageComplete = "Thank you for checking in with Doctor Demo."
         };
         return vr;
      }
      public async Task RegisterDeviceForPush() {
         // Push registration happens only in debug builds and is handed to the real
         // DeviceValidation. In other builds it is a no-op.
         if (CodeBase.ODBuild.IsDebug()) {
            await new DeviceValidation().RegisterDeviceForPush();
         }
      }
      public async Task UnregisterDeviceForPush() {
         if (CodeBase.ODBuild.IsDebug()) {
            await new DeviceValidation().UnregisterDeviceForPush();
         }
      }
      public async Task<bool> ValidateOdLogin() {
         return true;
      }
      /// <summary>
      /// Stores the name locally and reports success without any server call.
      /// </summary>
      public async Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum) {
         PersistentProperties.DeviceName = deviceName;
         return true;
      }
   }
   internal class MobileAppDevice : PritaVia.Base.IMobileAppDevice   {
      /// <summary>
      /// Casts the int to MADPageX, so callers must pass a value of that enum. It reports the page
      /// for the cached DeviceID.
      /// </summary>
      public Task SetDevicePageForDevice(int pageName) {
         return MobileAppDeviceXsDto.SetPageFromDevice_21_4_1(
            PreferenceXamCache.Inst.DeviceID,
            (MADPageX)pageName);
      }
   }

   /// <summary>
   /// Returns an already-completed task, so demo page changes are never sent anywhere.
   /// </summary>
   internal class MobileAppDeviceDemo : PritaVia.Base.DemoAbs,IMobileAppDevice {
      public Task SetDevicePageForDevice(int pageName) {
         return Task.FromResult("");
      }
   }
      public class Vibration : IVibration {
         public void Vibrate(double ms) {
            Xamarin.Essentials.Vibration.Vibrate(ms);
         }
      }
}
