/*
 * Injectable contract for reading network access through Xamarin.Essentials and subscribing or
 * unsubscribing a connectivity-change callback.
 */
using System;
using Xamarin.Essentials;
using PritaVia.Base;

namespace PritaVia.Shared
{
	public interface IConnectivity : IInjectionWeb
	{
		NetworkAccess GetNetworkAccess();
		void RegisterForConnectionChanged(Action<object,ConnectivityChangedEventArgs> connectionChangedAction);
		void UnregisterForConnectionChange();
	}
}
