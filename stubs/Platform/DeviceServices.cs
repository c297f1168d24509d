// Stand-in for the device services that the Android head registers on a device for Base's interfaces: each in its plainest
// working form on this machine (no fingerprint reader, no push service, no document viewer, no speech recognizer).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using TinyIoC;
using Xamarin.Essentials;

namespace Platform {
	///<summary>Registers the device's services (the same ones in demo mode).</summary>
	public class DeviceServices : Injection.IInjectionRegistration {
		///<summary>The toasts shown since the screen last showed them.</summary>
		public static readonly List<string> Toasts=new List<string>();

		public void Register(bool useDemoServices,TinyIoCContainer container) {
			var device=new Device();
			container.Register<IDeviceInfo>(device);
			container.Register<IToast>(device);
			container.Register<IPushNotifications>(device);
			container.Register<IDeviceActions>(device);
			container.Register<IStringMeasure>(device);
			container.Register<IDocumentViewer>(device);
			container.Register<IBioAuthentication>(device);
			container.Register<IWebServiceMainHqSoap,HqSoapClient>();
			container.Register<IWebServiceMain,OfficeClient>();
			//How the shared code shows pages here: Xamarin.Forms' MainPage and the popups of Rg.Plugins.Popup.
			container.Register<IPageNavigation,PageNavigation>();
			container.Register<IPermissions>(device);
			container.Register<ICodeScanner>(device);
			container.Register<ISpeechRecognitionDevice>(device);
			Xamarin.Forms.DependencyService.RegisterSingleton<ISpeechRecognitionDevice>(device);
		}

		private class Device : IDeviceInfo,IToast,IPushNotifications,IDeviceActions,IStringMeasure,IDocumentViewer,IBioAuthentication,IPermissions,ICodeScanner,ISpeechRecognitionDevice {
			///<summary>The machine stands for one device: its id is the machine's name.</summary>
			public string GetUniqueIdentifier() => Environment.MachineName;
			///<summary>The app's version is the main assembly's.</summary>
			public Version GetVersion() => typeof(Injection).Assembly.GetName().Version;
			public int GetBuildNumber() => GetVersion().Build;
			public string GetDeviceName() => Environment.MachineName;
			public void ShowToastMessage(string message,ToastLength toastLength=ToastLength.Short) => Toasts.Add(message);
			public void ShowToastError(string message,ToastLength toastLength=ToastLength.Short) => Toasts.Add("error: "+message);
			public void ShowToastWarning(string message,ToastLength toastLength=ToastLength.Short) => Toasts.Add("warning: "+message);
			public void ShowToastSuccess(string message,ToastLength toastLength=ToastLength.Short) => Toasts.Add(message);
			public Task RegisterDeviceForPush() => Task.CompletedTask;
			public Task UnregisterDeviceForPush() => Task.CompletedTask;
			public void CloseApplication() => Environment.Exit(0);
			///<summary>About half the font size per character, one line high.</summary>
			public float GetStringWidth(string str,float fontSize) => (str?.Length??0)*fontSize*0.5f;
			public float GetStringHeight(string str,float fontSize) => fontSize*1.2f;
			///<summary>No viewer here: the file is not opened.</summary>
			public bool OpenPreviewFile(string filePath) => false;
			public BioAuthType GetBioAuthType() => BioAuthType.None;
			public string GetBioAuthDescription() => "";
			public Task<Tuple<bool,string>> TryValidateWithBioAuth(bool isLoginAuthentication=true) => Task.FromResult(Tuple.Create(false,"No biometric reader."));
			public Task<bool> IsBioAuthSupported() => Task.FromResult(false);
			///<summary>The person using the host allowed what the app asks (camera, microphone).</summary>
			public Task<PermissionStatus> CheckStatusAsync<T>() where T : Permissions.BasePermission,new() => Task.FromResult(PermissionStatus.Granted);
			public Task<PermissionStatus> RequestAsync<T>() where T : Permissions.BasePermission,new() => Task.FromResult(PermissionStatus.Granted);
			///<summary>No camera: the person types the code that the camera would read (the unlock code); none cancels the scan.</summary>
			public async Task<ZXing.Result> GetMobileCodeScanResult(Action<string> onUnlockEntered) {
				string code=await Xamarin.Forms.Application.Current.MainPage.DisplayPromptAsync("Scan code","The code that the camera reads:");
				return string.IsNullOrEmpty(code) ? null : new ZXing.Result(code,null,null,ZXing.BarcodeFormat.QR_CODE);
			}
			///<summary>No speech recognizer here: listening fails at once.</summary>
			public void TryStartSpeechRecognition(Action<string> onRecognitionResults,Action<string> onRecognizerError) => onRecognizerError?.Invoke("No speech recognizer on this device.");
			public void TryStopSpeechRecognition() { }
		}
	}
}
