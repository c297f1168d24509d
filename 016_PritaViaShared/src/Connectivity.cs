/*
 * Reports the platform's current network access and passes connectivity-change events on to one
 * stored callback. A caller registers a callback; each platform change event then reaches it until
 * the caller unregisters.
 */
using System;
using PritaVia.Base;
using Xamarin.Essentials;

namespace PritaVia.Shared {
	public class Connectivity : IConnectivity, IInjectionWeb {
		/// <summary>
		/// Static, so every instance shares one callback, and registering again replaces it.
		/// </summary>
		private static Action<object, ConnectivityChangedEventArgs> _connectionChangedAction;
		public NetworkAccess GetNetworkAccess()
		{
			return Xamarin.Essentials.Connectivity.NetworkAccess;
		}

		public void RegisterForConnectionChanged(Action<object, ConnectivityChangedEventArgs> connectionChangedAction)
		{
			_connectionChangedAction = connectionChangedAction;
			Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
		}
		public void UnregisterForConnectionChange() {
			// Clearing the callback first means an event that is already in flight invokes
			// nothing.
			_connectionChangedAction = null;
			Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
		}
		private void Connectivity_ConnectivityChanged(object sender,ConnectivityChangedEventArgs e) {
			// The null check keeps an event that arrives after unregistering from failing.
			_connectionChangedAction?.Invoke(sender,e);
		}
	}
}
