using System;
using PritaVia.Base;
using Xamarin.Essentials;

namespace PritaVia.Shared {
	public class ConnectivityDemo : IConnectivity, IInjectionWeb {
		public NetworkAccess GetNetworkAccess()
		{
			// Demo mode always reports internet access and raises no change events.
			return NetworkAccess.Internet;
		}
		public void RegisterForConnectionChanged(Action<object,ConnectivityChangedEventArgs> connectionChangedAction)
		{
			//nothing to do. No connectivity events
		}
		public void UnregisterForConnectionChange()
		{
			//nothing to do. No connectivity events
		}
	}
}
