using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TinyIoC;

namespace PritaVia.Base {
	///<summary>The services, caches and open view models of the app. Each registration (the shared parts' InjectionWeb, Start's
	///InjectionWebStart, the device's services) maps the service interfaces to their demo or their real classes; Init runs one of them.
	///Pages and view models then call Resolve for a service, ResolveCache for a cache that the cache managers registered, and ResolveVM for a
	///view model that the NavigationManager shows.</summary>
	public static class Injection {
		///<summary>Fills the container with one set of services.</summary>
		public interface IInjectionRegistration {
			///<summary>Registers either the demo or the real class of each service interface.</summary>
			void Register(bool useDemoServices,TinyIoCContainer container);
		}

		///<summary>Base of the registrations of the web services (the office's and HQ's), which have a demo and a real version.</summary>
		public abstract class InjectionRegistrationWebAbs : IInjectionRegistration {
			public abstract void Register(bool useDemoServices,TinyIoCContainer container);
		}

		private static TinyIoCContainer _container=new TinyIoCContainer();
		private static readonly object _lockCaches=new object();
		private static readonly List<object> _listCaches=new List<object>();
		private static readonly object _lockVMs=new object();
		///<summary>The view models of the pages shown, oldest first.</summary>
		private static readonly List<object> _listVMs=new List<object>();

		///<summary>True when the app runs under unit tests: the tests register their own services, and navigation runs on the calling thread.</summary>
		public static bool IsUnitTesting { get; set; }

		///<summary>True when the last Init registered the demo services (the user name 'demo').</summary>
		public static bool UseDemoServices { get; private set; }

		///<summary>Registers the demo or the real services of the given registration. A service registered before is replaced, so a later Init
		///switches between demo and real; services that the registration does not name stay as they were.</summary>
		public static void Init(IInjectionRegistration registration,bool useDemoServices) {
			UseDemoServices=useDemoServices;
			registration.Register(useDemoServices,_container);
		}

		///<summary>The service registered for T. Throws when none is.</summary>
		public static T Resolve<T>() where T : class {
			return _container.Resolve<T>();
		}

		public static bool IsRegistered<T>() where T : class {
			return _container.CanResolve<T>();
		}

		///<summary>Registers the given caches, each under its own type, replacing a cache of the same type. An argument that is a list of caches
		///registers each of them.</summary>
		public static void RegisterCaches(params object[] arrayCaches) {
			lock(_lockCaches) {
				foreach(object cache in Flatten(arrayCaches)) {
					_listCaches.RemoveAll(x => x.GetType()==cache.GetType());
					_listCaches.Add(cache);
				}
			}
		}

		///<summary>Removes the given caches. An argument that is a list of caches removes each of them.</summary>
		public static void UnregisterCaches(params object[] arrayCaches) {
			lock(_lockCaches) {
				foreach(object cache in Flatten(arrayCaches)) {
					_listCaches.Remove(cache);
				}
			}
		}

		///<summary>The registered cache of type T (the last registered one that is a T); when none is, an empty one (as a cache that no manager of
		///the app fills: e.g. the operatories on eClipboard, which the office's appointments name).</summary>
		public static T ResolveCache<T>() where T : class {
			lock(_lockCaches) {
				return (T)(_listCaches.FirstOrDefault(x => x.GetType()==typeof(T)) ?? _listCaches.LastOrDefault(x => x is T) ?? typeof(T).GetConstructor(Type.EmptyTypes)?.Invoke(null));
			}
		}

		///<summary>Keeps the view model of a page that is shown, so that others can reach it through ResolveVM.</summary>
		public static void RegisterVM<T>(T vm) where T : class {
			if(vm==null) {
				return;
			}
			lock(_lockVMs) {
				_listVMs.Remove(vm);
				_listVMs.Add(vm);
			}
		}

		public static void UnregisterVM<T>(T vm) where T : class {
			lock(_lockVMs) {
				_listVMs.Remove(vm);
			}
		}

		///<summary>The view model of type T that was registered last, or null when no page with one is shown.</summary>
		public static T ResolveVM<T>() where T : class {
			lock(_lockVMs) {
				return (T)_listVMs.LastOrDefault(x => x is T);
			}
		}

		///<summary>Forgets all view models (at logout).</summary>
		public static void ClearVMs() {
			lock(_lockVMs) {
				_listVMs.Clear();
			}
		}

		private static List<object> Flatten(object[] arrayItems) {
			List<object> listItems=new List<object>();
			foreach(object item in arrayItems ?? new object[0]) {
				if(item is IEnumerable enumerable && !(item is string)) {
					listItems.AddRange(Flatten(enumerable.Cast<object>().ToArray()));
				}
				else if(item!=null) {
					listItems.Add(item);
				}
			}
			return listItems;
		}
	}

	///<summary>A service of the app that Injection resolves.</summary>
	public interface IInjection {
	}

	///<summary>A service that calls the office's or HQ's web service, or stands in for it in demo mode.</summary>
	public interface IInjectionWeb : IInjection {
	}

	///<summary>A service of the device (toast, permissions, device info ...), registered by the platform's head.</summary>
	public interface IInjectionDevice : IInjection {
	}
}
