/*
 * Stands in for connectivity in demo mode: it always reports Internet access and ignores change
 * registrations.
 */
using System;
using Xamarin.Essentials;

namespace PritaVia.Shared {
  public class ConnectivityDemo:IConnectivity {
    public NetworkAccess GetNetworkAccess() {
      return NetworkAccess.Internet;
    }
    public void RegisterForConnectionChanged(Action<object,ConnectivityChangedEventArgs> connectionChangedAction) {
    }

    public void UnregisterForConnectionChange() {
    }
  }
}
