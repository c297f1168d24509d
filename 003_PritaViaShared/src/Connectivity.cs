/*
 * Reports the device's network access through Xamarin.Essentials and passes connectivity changes
 * on to a single registered callback.
 */
using System;
using Xamarin.Essentials;

namespace PritaVia.Shared {
  public class Connectivity:IConnectivity {
    public NetworkAccess GetNetworkAccess() {
      return Xamarin.Essentials.Connectivity.NetworkAccess;
    }

    /// <summary>
    /// This field is static, so every Connectivity instance shares it. A later registration from
    /// any instance replaces the callback, and unregistering from any instance clears it.
    /// </summary>
    private static Action<object, ConnectivityChangedEventArgs> _connectionChangedAction;
    public void RegisterForConnectionChanged(Action<object, ConnectivityChangedEventArgs> connectionChangedAction) {
      _connectionChangedAction = connectionChangedAction;
      // Each call adds the handler to the static platform event, and UnregisterForConnectionChange
      // removes one such subscription.
      Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
    }
    public void UnregisterForConnectionChange() {
      _connectionChangedAction = null;
      Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
    }
    private void Connectivity_ConnectivityChanged(object sender,ConnectivityChangedEventArgs e) {
      // The null check means an event that arrives after unregistering does nothing instead of
      // throwing.
      _connectionChangedAction?.Invoke(sender,e);
    }
  }
}
