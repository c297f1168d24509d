using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>What the sign-in saves for the next start of the app (the office's key, clinic, web service address, token ...) and the device's
	///own settings. Kept as JSON in a file in the app's data folder, so the values outlive a restart; ClearAll (at logout) forgets them.
	///AppCur, the app that runs, is set at each start and is not stored.</summary>
	public static class PersistentProperties {
		private const string FileName="PersistentProperties.json";
		private static readonly object _lock=new object();
		///<summary>The stored values by name; read from the file on first use.</summary>
		private static JObject _jObject;

		///<summary>The app that runs (eClipboard, ODMobile ...), set by the login page at the start.</summary>
		public static AlvoNorTarget AppCur { get; set; }

		public static long RegKeyNum { get => Get<long>(nameof(RegKeyNum)); set => Set(nameof(RegKeyNum),value); }
		public static long ClinicNumLogin { get => Get<long>(nameof(ClinicNumLogin)); set => Set(nameof(ClinicNumLogin),value); }
		public static string RequestKey { get => Get<string>(nameof(RequestKey)); set => Set(nameof(RequestKey),value); }
		public static bool DoCompressDTO { get => Get<bool>(nameof(DoCompressDTO)); set => Set(nameof(DoCompressDTO),value); }
		public static string LoginToken { get => Get<string>(nameof(LoginToken)); set => Set(nameof(LoginToken),value); }
		///<summary>The token of a bring-your-own-device session, empty for a kiosk or staff session.</summary>
		public static string ByodToken { get => Get<string>(nameof(ByodToken)); set => Set(nameof(ByodToken),value); }
		public static bool IsByodSession => !string.IsNullOrEmpty(ByodToken);
		public static Version EConnectorVersion {
			get => Version.TryParse(Get<string>(nameof(EConnectorVersion)),out Version version) ? version : null;
			set => Set(nameof(EConnectorVersion),value?.ToString());
		}
		///<summary>The office's web service that all requests after the sign-in go to.</summary>
		public static string WebServiceMainURL { get => Get<string>(nameof(WebServiceMainURL)); set => Set(nameof(WebServiceMainURL),value); }
		///<summary>The HQ login server. Unless set, the setting WEBSERVICEMAINHQ_URL, else the HQ stand-in on this machine.</summary>
		public static string WebServiceMainHqURL {
			get => Get<string>(nameof(WebServiceMainHqURL)) ?? Environment.GetEnvironmentVariable("WEBSERVICEMAINHQ_URL") ?? "http://localhost:5080/WebServiceMainHQ";
			set => Set(nameof(WebServiceMainHqURL),value);
		}
		public static string PushHubUrl { get => Get<string>(nameof(PushHubUrl)); set => Set(nameof(PushHubUrl),value); }
		public static string PushHubKey { get => Get<string>(nameof(PushHubKey)); set => Set(nameof(PushHubKey),value); }
		public static string PushHubName { get => Get<string>(nameof(PushHubName)); set => Set(nameof(PushHubName),value); }
		public static string PushHubConnectionString { get => Get<string>(nameof(PushHubConnectionString)); set => Set(nameof(PushHubConnectionString),value); }
		public static bool HasEClipboardClinicalAccess { get => Get<bool>(nameof(HasEClipboardClinicalAccess)); set => Set(nameof(HasEClipboardClinicalAccess),value); }
		public static List<long> ListAvailableClinicNums { get => Get<List<long>>(nameof(ListAvailableClinicNums)); set => Set(nameof(ListAvailableClinicNums),value); }
		public static string LogSessionGuid { get => Get<string>(nameof(LogSessionGuid)); set => Set(nameof(LogSessionGuid),value); }
		public static string DeviceName { get => Get<string>(nameof(DeviceName)); set => Set(nameof(DeviceName),value); }
		public static bool HasUserLoggedIntoODMobile { get => Get<bool>(nameof(HasUserLoggedIntoODMobile)); set => Set(nameof(HasUserLoggedIntoODMobile),value); }
		///<summary>The local database file of each office (key: reg key and clinic), deleted at logout.</summary>
		public static Dictionary<string,string> DictDbFilename { get => Get<Dictionary<string,string>>(nameof(DictDbFilename)); set => Set(nameof(DictDbFilename),value); }
		///<summary>Where the patient moved the movable button to, as fractions of the screen (0 to 1).</summary>
		public static Point MovableButtonLocation { get => Get(nameof(MovableButtonLocation),new Point(1,1)); set => Set(nameof(MovableButtonLocation),value); }

		public static long GetClinicNumCur() {
			return ClinicNumLogin;
		}

		public static string GetByodToken() {
			return ByodToken;
		}

		///<summary>Forgets every stored value (at logout).</summary>
		public static Task ClearAll() {
			lock(_lock) {
				_jObject=new JObject();
				if(File.Exists(GetFilePath())) {
					File.Delete(GetFilePath());
				}
			}
			return Task.CompletedTask;
		}

		private static string GetFilePath() {
			return Path.Combine(StorageManager.InternalDirectory,FileName);
		}

		private static JObject GetJObject() {
			if(_jObject==null) {
				string path=GetFilePath();
				_jObject=File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
			}
			return _jObject;
		}

		private static T Get<T>(string name,T defaultValue=default(T)) {
			lock(_lock) {
				JToken token=GetJObject()[name];
				if(token==null || token.Type==JTokenType.Null) {
					return defaultValue;
				}
				return token.ToObject<T>();
			}
		}

		private static void Set<T>(string name,T value) {
			lock(_lock) {
				JObject jObject=GetJObject();
				jObject[name]=(value==null) ? JValue.CreateNull() : JToken.FromObject(value);
				Directory.CreateDirectory(StorageManager.InternalDirectory);
				File.WriteAllText(GetFilePath(),jObject.ToString(Formatting.None));
			}
		}

		///<summary>Reads the file again on next use, as at a start of the app.</summary>
		internal static void Reload() {
			lock(_lock) {
				_jObject=null;
			}
		}
	}
}
