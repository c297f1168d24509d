/*
 * Contract for reading network access and subscribing to changes, with real and demo
 * implementations resolved through injection.
 */
using System;
using PritaVia.Base;

namespace PritaVia.Shared
{
   public interface IConnectivity:IInjectionWeb
   {
      Xamarin.Essentials.NetworkAccess GetNetworkAccess();
      void RegisterForConnectionChanged(Action<object, Xamarin.Essentials.ConnectivityChangedEventArgs> connectionChangedAction);
      void UnregisterForConnectionChange();
   }
}
