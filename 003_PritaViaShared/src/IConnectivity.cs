/*
 * Lets callers read the current Xamarin.Essentials network access and register, then unregister, a
 * handler for connectivity changes.
 */
using PritaVia.Base;
using Xamarin.Essentials;

namespace PritaVia.Shared
{
	public interface IConnectivity : IInjectionWeb
	{
		NetworkAccess GetNetworkAccess();
		void RegisterForConnectionChanged(System.Action<object, ConnectivityChangedEventArgs> connectionChangedAction);
		void UnregisterForConnectionChange();
	}
}
