/*
 * Holds the eClipboard caches and sets them up at start. OnInit registers the definition, provider
 * and patient image caches with Injection, fetches the initial cache from the registered
 * ICheckinStart, and loads definitions and providers from it. OnEnd and Unregister remove the same
 * three caches.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
	public class eClipCacheManager : CacheManagerAbs<eClipCacheManager>
	{
		private DefCache _defCache { get; } = new DefCache ();
		private ProviderCache _provCache { get; } = new ProviderCache ();
		private ImageCache<long, string> _patientImageCache { get; } = new ImageCache<long, string> ();
		/// <summary>
		/// The two public image caches are not in GetCacheClasses, so they are not registered or
		/// unregistered with Injection here.
		/// </summary>
		public ImageCache<long, string> TreatPlanImageCache { get; set; } = new ImageCache<long, string> ();
		public ImageCache<long, string> PayPlanImageCache { get; set; } = new ImageCache<long, string> ();

		/// <summary>
		/// The caches are registered before the fetch, which asks for the signal types of the registered caches, and are filled after it.
		/// </summary>
		protected override async Task OnInit () {
			ProcessXamarin.SetRepairXamModelFKHandler (this);
			Injection.RegisterCaches (GetCacheClasses ().ToArray ());
			var cache = await Injection.Resolve<ICheckinStart> ().GetEclipCache ();

			_defCache.Init (cache);
			_provCache.Init (cache);
		}

		protected override async Task OnEnd () {
			Unregister ();
		}

		/// <summary>
		/// Registration and unregistration both use this list, so a cache added here is covered by
		/// both.
		/// </summary>
		private IEnumerable<object> GetCacheClasses () {
			return new List<object> {
				_defCache,
				_provCache,
				this._patientImageCache
			};
		}

		public override void Unregister () {
			Injection.UnregisterCaches (GetCacheClasses ());
		}

		public List<Tuple<SignalType, DateTime>> GetLastSignalTimes () {
			// Only signal types whose SignalTypeAttribute marks them valid for eClipboard are
			// requested.
			var listTypes = Enum.GetValues (typeof (SignalType)).Cast<SignalType> ().Where (x => x.GetAttributeOfType<SignalTypeAttribute> ().IsValidForEclipboard).ToList ();
			return GetLastSignalTimes (listTypes);
		}

		public override void ClearCacheChanges () {
			Injection.ResolveCache<DefCache> ().ClearCacheChanges ();
			Injection.ResolveCache<ProviderCache> ().ClearCacheChanges ();
		}
	}
}
