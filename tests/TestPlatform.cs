using Xunit;

// The app and the platform are one per process (Application.Current, Device.PlatformServices): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

namespace Tests {
	///<summary>The stand-in platform for a test: set up on the test's thread, which becomes the main thread that Platform.MainLoop pumps.</summary>
	public static class TestPlatform {
		public static void Init() {
			Platform.PlatformServices.Init();
		}

		///<summary>A port on this machine that nothing listens on, for a server stand-in.</summary>
		public static int FreePort() {
			var listener=new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback,0);
			listener.Start();
			int port=((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
