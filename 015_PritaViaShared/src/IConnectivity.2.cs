using System;
using PritaVia.Base;
using Xamarin.Essentials;

namespace PritaVia.Shared {
	/// <summary>
	/// Wrapper for XamarinEssentials Connectivity class. Needed for mocking purposes.
	/// </summary>
	public interface IConnectivity:IInjectionWeb {
		/// <summary>
		/// Gets the current network access state of the device.
		/// </summary>
		NetworkAccess GetNetworkAccess();

		/// <summary>
		/// Register a handler for the NetworkAccess connectivity.
		/// </summary>
		void RegisterForConnectionChanged(Action<object, ConnectivityChangedEventArgs> connectionChangedAction);
		/// <summary>
		/// Unregister any previously registered NetworkAccess connectivity handler.
		/// </summary>
		void UnregisterForConnectionChange();
	}
}
