/*
 * Loads and registers the in-memory caches the staff side of the app reads from. OnInit fetches
 * one mobile cache result for the current clinic and user, registers every cache object with
 * Injection, records the server-to-local clock offset and then fills each typed cache from that
 * same result. Unregister removes the same set of objects. ClearCacheChanges works on the
 * registered typed caches. GetLastSignalTimes keeps only the signal types flagged for this app
 * before asking the base class for their times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using SkiaSharp;

namespace PritaVia.Shared.eClipboard.Staff {
    public class ODMCacheManager : CacheManagerAbs<ODMCacheManager> {
        private ImageCache<long, string> _patImagesCache { get; set; } = new ImageCache<long, string>();
        private MobileCacheX _mobileCacheX { get; set; } = new MobileCacheX();

        private AppointmentTypeCache _appointmentTypeCache { get; } = new AppointmentTypeCache();
        private ClinicCache _clinicCache { get; } = new ClinicCache();
        private DefCache _defCache { get; } = new DefCache();
        private OperatoryCache _operatoryCache { get; } = new OperatoryCache();
        private PharmacyCache _pharmacyCache { get; } = new PharmacyCache();
        private ProviderCache _provCache { get; } = new ProviderCache();
        private ApptViewCache _apptViewCache { get; } = new ApptViewCache();
        private ApptViewItemCache _apptViewItemCache { get; } = new ApptViewItemCache();

        protected override async Task OnInit() {
            ProcessXamarin.SetRepairXamModelFKHandler(this);
            var result = await Injection.Resolve<IMWLogin>().GetMobileCache(new List<long> {PreferenceXamCache.Inst.ClinicNum}, PreferenceXamCache.Inst.CurUserNum);
            // The fetched object must replace the default before the registration below, because
            // GetCacheClasses reads the fields at call time; assigning it later would leave the
            // empty default registered.
            _mobileCacheX = result.MobileCache;

            Injection.RegisterCaches(GetCacheClasses().ToArray());

            // Server time minus local time in milliseconds, truncated to int: a server clock at
            // 10:00:05.000 read while the device shows 10:00:00.000 gives 5000, and a server
            // behind the device gives a negative value.
            LocalOffsetMS = (int)(result.MobileCache.DateTimeServerOnInit - DateTime.Now).TotalMilliseconds;

            // These are the same instances registered above, so later ResolveCache calls return
            // the filled caches.
            _appointmentTypeCache.Init(result);
            _apptViewCache.Init(result);
            _apptViewItemCache.Init(result);
            _clinicCache.Init(result);
            _defCache.Init(result);
            _operatoryCache.Init(result);
            _pharmacyCache.Init(result);
            _provCache.Init(result);
        }

        protected override async Task OnEnd() {
            Unregister();
        }

        /// <summary>
        /// A new list is built on every call, so registering and unregistering act on whichever
        /// instances the fields hold at that moment.
        /// </summary>
        private IEnumerable<object> GetCacheClasses() => new List<object> {
            _patImagesCache,
            _mobileCacheX,
            _appointmentTypeCache,
            _apptViewCache,
            _apptViewItemCache,
            _clinicCache,
            _defCache,
            _operatoryCache,
            _pharmacyCache,
            _provCache,
        };

        public override void Unregister() => Injection.UnregisterCaches(GetCacheClasses());

        public List<Tuple<SignalType, DateTime>> GetLastSignalTimes() {
            var listSignalTypes = Enum.GetValues(typeof(SignalType))
                .Cast<SignalType>()
                .Where(x => x.GetAttributeOfType<SignalTypeAttribute>().IsValidForODM)
                .ToList();
            return GetLastSignalTimes(listSignalTypes);
        }

        /// <summary>
        /// Resolved through Injection rather than through the fields, so this acts on the
        /// registered instances; the image cache and MobileCacheX are not cleared here.
        /// </summary>
        public override void ClearCacheChanges() {
            Injection.ResolveCache<AppointmentTypeCache>().ClearCacheChanges();
            Injection.ResolveCache<ApptViewCache>().ClearCacheChanges();
            Injection.ResolveCache<ApptViewItemCache>().ClearCacheChanges();
            Injection.ResolveCache<ClinicCache>().ClearCacheChanges();
            Injection.ResolveCache<DefCache>().ClearCacheChanges();
            Injection.ResolveCache<OperatoryCache>().ClearCacheChanges();
            Injection.ResolveCache<PharmacyCache>().ClearCacheChanges();
            Injection.ResolveCache<ProviderCache>().ClearCacheChanges();
        }
    }
}
