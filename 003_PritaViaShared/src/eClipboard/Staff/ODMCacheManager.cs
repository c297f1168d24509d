/*
 * Loads one mobile cache for the current clinic and user from the login service, registers a fixed
 * set of cache objects with the injection container, and seeds each typed cache from that same
 * result. OnInit must run before other code resolves these caches, because it also records the
 * server clock offset that other code may read. GetCacheClasses is the single list used for both
 * registration and Unregister, so a new cache must be added there and given an Init call in
 * OnInit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class ODMCacheManager : CacheManagerAbs<ODMCacheManager>
	{
		#region Extra Caches

		#region Non-Signal Caches (Uses MobileCacheCache)
		private ImageCache<long,string> _patImagesCache { get; set; } = new ImageCache<long, string>();
		#endregion

		#region MobileCacheValidationX Properties

		private MobileCacheX _mobileCacheX { get; set; } = new MobileCacheX();

		private AppointmentTypeCache _appointmentTypeCache { get; } = new AppointmentTypeCache();
		private ClinicCache _clinicCache { get; } = new ClinicCache();
		private DefCache _defCache { get; } = new DefCache();
		private OperatoryCache _operatoryCache { get; } = new OperatoryCache();
		private PharmacyCache _pharmacyCache { get; } = new PharmacyCache();
		private ProviderCache _provCache { get; } = new ProviderCache();
		private ApptViewCache _apptViewCache { get; } = new ApptViewCache();
        private ApptViewItemCache _apptViewItemCache { get; } = new ApptViewItemCache();
        #endregion
        #endregion

		#region Methods - Override
		protected override async Task OnInit()
		{
			RenneRen.ProcessXamarin.SetRepairXamModelFKHandler(this);
			// The request covers only the one clinic and user stored in preferences.
			var cache=await Injection.Resolve<IMWLogin>().GetMobileCache(new List<long>() { PreferenceXamCache.Inst.ClinicNum }, PreferenceXamCache.Inst.CurUserNum);
			// The field is replaced before registration, so the fetched MobileCacheX instance, not
			// the initial empty one, is the one registered and later unregistered.
			_mobileCacheX = cache.MobileCache;
			Injection.RegisterCaches(GetCacheClasses().ToArray());
			// Server time minus local time in milliseconds, truncated to int; for example, server
			// 10:00:05.000 against local 10:00:00.000 gives 5000.
			LocalOffsetMS = (int)(cache.MobileCache.DateTimeServerOnInit - DateTime.Now).TotalMilliseconds;
            _appointmentTypeCache.Init(cache);
            _apptViewCache.Init(cache);
            _apptViewItemCache.Init(cache);
            _clinicCache.Init(cache);
			_defCache.Init(cache);
			_operatoryCache.Init(cache);
			_pharmacyCache.Init(cache);
			_provCache.Init(cache);
        }
		protected override async Task OnEnd()
		{
			Unregister();
        }
		#endregion
		#region Methods - Private
		/// <summary>
		/// A new list is built on each call, but it holds the same field instances, so Unregister
		/// removes exactly what OnInit registered.
		/// </summary>
		private IEnumerable<object> GetCacheClasses()
		{
			return new List<object>()
			{ _patImagesCache
            ,_mobileCacheX
			,_appointmentTypeCache
			,_apptViewCache
            ,_apptViewItemCache
            ,_clinicCache
			,_defCache
            ,_operatoryCache
			,_pharmacyCache
			,_provCache
        };
		}
        public override void Unregister()
        {
            Injection.UnregisterCaches(GetCacheClasses());
        }

        public List<Tuple<SignalType, DateTime>> GetLastSignalTimes()
        {
            // Keeps only the SignalType values whose SignalTypeAttribute has IsValidForODM set,
            // then gets the last signal times for those.
            var signalTypes=Enum.GetValues(typeof(SignalType)).Cast<SignalType>().Where(x => x.GetAttributeOfType<SignalTypeAttribute>().IsValidForODM).ToList();
            return GetLastSignalTimes(signalTypes);
        }

        /// <summary>
        /// Resolves the eight typed caches by type through Injection rather than through the
        /// fields. The image cache and MobileCacheX are not cleared here.
        /// </summary>
        public override void ClearCacheChanges()
        {
            Injection.ResolveCache<AppointmentTypeCache>().ClearCacheChanges();
            Injection.ResolveCache<ApptViewCache>().ClearCacheChanges();
            Injection.ResolveCache<ApptViewItemCache>().ClearCacheChanges();
            Injection.ResolveCache<ClinicCache>().ClearCacheChanges();
            Injection.ResolveCache<DefCache>().ClearCacheChanges();
            Injection.ResolveCache<OperatoryCache>().ClearCacheChanges();
            Injection.ResolveCache<PharmacyCache>().ClearCacheChanges();
            Injection.ResolveCache<ProviderCache>().ClearCacheChanges();
        }
        #endregion
    }
}
