/*
 * Wraps Xamarin.Essentials connectivity. It reports the current network access and forwards change
 * events to one callback held in a static field, so a later registration from any instance
 * replaces the earlier callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace PritaVia.Shared {
    public class Connectivity : IConnectivity {

        static Action<Object, ConnectivityChangedEventArgs> _connectionChangedAction;

        public NetworkAccess GetNetworkAccess() {
            return Xamarin.Essentials.Connectivity.NetworkAccess;
        }

        public void RegisterForConnectionChanged(Action<Object, ConnectivityChangedEventArgs> connectionChangedAction) {
            _connectionChangedAction = connectionChangedAction;
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public void UnregisterForConnectionChange() {
            // The callback is cleared along with the event subscription, so no stored callback
            // outlives unregistering.
            _connectionChangedAction = null;
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e) {
            // Does nothing when no callback is registered.
            _connectionChangedAction?.Invoke(sender, e);
        }
    }
}
