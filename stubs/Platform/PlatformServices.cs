// Stand-in for the Xamarin.Forms platform of the Android head (Forms.Init on a device): the platform services, the screen,
// the system styles and the animation ticker, for running the app's pages and view models off-device.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform {
	///<summary>Device.PlatformServices: main-thread work and timers go to MainLoop; RuntimePlatform is Android.</summary>
	public class PlatformServices : IPlatformServices {
		private static readonly HttpClient _http=new HttpClient();

		///<summary>The device is a tablet, or a phone where the setting DEVICE_IDIOM says Phone.</summary>
		public static bool IsPhone => Environment.GetEnvironmentVariable("DEVICE_IDIOM")=="Phone";

		///<summary>Sets up Xamarin.Forms for a tablet (or phone) on the calling thread, which becomes the main thread.</summary>
		public static void Init() {
			//The device's culture is its region's: en-US, as on a US device (the host's own is the invariant one, whose currency sign is "¤").
			CultureInfo.DefaultThreadCurrentCulture=CultureInfo.DefaultThreadCurrentUICulture=CultureInfo.CurrentCulture=CultureInfo.CurrentUICulture=new CultureInfo("en-US");
			MainLoop.Attach();
			Device.PlatformServices=new PlatformServices();
			Device.Info=new ScreenInfo();
			Device.SetIdiom(IsPhone ? TargetIdiom.Phone : TargetIdiom.Tablet);
			DependencyService.Register<ISystemResourcesProvider,SystemResources>();
			Essentials.Hook();
			MainLoop.Idle=Presenter.Update;
			MainLoop.IsBusy=() => Presenter.Popups().Any(x => x is PritaVia.Base.LoadingPage);
		}

		public bool IsInvokeRequired => !MainLoop.IsMainThread;

		public string RuntimePlatform => Device.Android;

		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) {
			MainLoop.Post(action);
		}

		public void StartTimer(TimeSpan interval,Func<bool> callback) {
			MainLoop.StartTimer(interval,callback);
		}

		public Ticker CreateTicker() {
			return new LoopTicker();
		}

		public Assembly[] GetAssemblies() {
			return AppDomain.CurrentDomain.GetAssemblies();
		}

		public string GetHash(string input) {
			return GetMD5Hash(input);
		}

		public string GetMD5Hash(string input) {
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
		}

		///<summary>Android's sizes in device-independent units.</summary>
		public double GetNamedSize(NamedSize size,Type targetElementType,bool useOldSizes) {
			switch(size) {
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 14;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: return 16;
				case NamedSize.Header: return 96;
				case NamedSize.Title: return 24;
				case NamedSize.Subtitle: return 16;
				case NamedSize.Caption: return 12;
				default: return 14;
			}
		}

		public Color GetNamedColor(string name) {
			return Color.Default;
		}

		public async Task<Stream> GetStreamAsync(Uri uri,CancellationToken cancellationToken) {
			var response=await _http.GetAsync(uri,cancellationToken);
			return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
		}

		public IIsolatedStorageFile GetUserStoreForApplication() {
			return new Store();
		}

		///<summary>Opening a link in the browser or the phone's dialer: the device keeps it (Essentials.Opened) and the host prints it.</summary>
		public void OpenUriAction(Uri uri) {
			Essentials.Opened.Add(uri.ToString());
			Console.WriteLine($"(open {uri})");
		}

		public void QuitApplication() {
			Environment.Exit(0);
		}

		///<summary>No native views here: a text's size is its length at about half the font size per character.</summary>
		public SizeRequest GetNativeSize(VisualElement view,double widthConstraint,double heightConstraint) {
			string text=(view as Label)?.Text??(view as Button)?.Text??(view as Entry)?.Text??"";
			double width=Math.Min(widthConstraint,Math.Max(40,text.Length*8));
			return new SizeRequest(new Size(width,Math.Min(heightConstraint,40)));
		}

		///<summary>The animation ticker: each tick is posted to the main loop and moves animations a long step on, so they end at once.</summary>
		private class LoopTicker : Ticker {
			private bool _enabled;

			protected override void EnableTimer() {
				_enabled=true;
				MainLoop.Post(Tick);
			}

			protected override void DisableTimer() {
				_enabled=false;
			}

			private void Tick() {
				if(_enabled) {
					SendSignals(100000);
					if(_enabled) {
						MainLoop.Post(Tick);
					}
				}
			}
		}

		///<summary>A tablet screen of 1200x1920 pixels at density 1.5.</summary>
		private class ScreenInfo : Xamarin.Forms.Internals.DeviceInfo {
			public override Size PixelScreenSize => new Size(1200,1920);
			public override Size ScaledScreenSize => new Size(800,1280);
			public override double ScalingFactor => 1.5;
		}

		///<summary>The app's isolated storage: a folder under the temporary folder.</summary>
		private class Store : IIsolatedStorageFile {
			private static readonly string _root=Directory.CreateDirectory(Path.Combine(Path.GetTempPath(),"start-host-store")).FullName;

			public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(_root,path)));
			public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(_root,path)));
			public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(_root,path)));
			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(_root,path))));
			public Task<Stream> OpenFileAsync(string path,FileMode mode,FileAccess access) => OpenFileAsync(path,mode,access,FileShare.Read);
			public Task<Stream> OpenFileAsync(string path,FileMode mode,FileAccess access,FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(_root,path),mode,access,share));
		}
	}

	///<summary>The system styles (Device.Styles) that a device gives Application resources: Android's text sizes.</summary>
	public class SystemResources : ISystemResourcesProvider {
		public IResourceDictionary GetSystemResources() {
			var dictionary=new ResourceDictionary();
			Add(dictionary,Device.Styles.TitleStyleKey,24);
			Add(dictionary,Device.Styles.SubtitleStyleKey,16);
			Add(dictionary,Device.Styles.BodyStyleKey,14);
			Add(dictionary,Device.Styles.CaptionStyleKey,12);
			Add(dictionary,Device.Styles.ListItemTextStyleKey,16);
			Add(dictionary,Device.Styles.ListItemDetailTextStyleKey,14);
			return dictionary;
		}

		private static void Add(ResourceDictionary dictionary,string key,double fontSize) {
			var style=new Style(typeof(Label));
			style.Setters.Add(new Setter { Property=Label.FontSizeProperty,Value=fontSize });
			dictionary[key]=style;
		}
	}
}
