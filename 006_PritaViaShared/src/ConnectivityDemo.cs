/*
 * Demo connectivity that always reports Internet access and ignores change registration. No change
 * events ever reach a callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace PritaVia.Shared {
    public class ConnectivityDemo : IConnectivity {
        public NetworkAccess GetNetworkAccess() {
            return NetworkAccess.Internet;
        }

        public void RegisterForConnectionChanged(Action<Object, ConnectivityChangedEventArgs> connectionChangedAction) {}

        public void UnregisterForConnectionChange() {}
    }
}
