using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// Holds the office data caches for the logged-in staff user, filled once at login and later
	/// updated from signals.
	/// </summary>
	public class ELVOVELCacheManager : CacheManagerAbs<ELVOVELCacheManager>
	{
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
			//The non-entity caches need to be set in ProcessXamarin
			ProcessXamarin.SetRepairXamModelFKHandler(this);

			// Fetches the full cache for the clinic and user currently in preferences.
			var mobileCacheX = await Injection
				.Resolve<IMWLogin>()
				.GetMobileCache(listClinicNums: new List<long> { PreferenceXamCache.Inst.ClinicNum },
					userNum: PreferenceXamCache.Inst.CurUserNum);
			// The fields must be set before RegisterCaches, because GetCacheClasses reads their
			// current values.
			_mobileCacheX = mobileCacheX.MobileCache;
			//Need to register the ones we're storing for retreival later on
			Injection.RegisterCaches(GetCacheClasses().ToArray());

			//Need to store off an initial local offset using current time diff and time sent
			LocalOffsetMS = (int)(mobileCacheX.MobileCache.DateTimeServerOnInit - DateTime.Now).TotalMilliseconds;

			//Load the data from the signal into the caches we're storing
			_appointmentTypeCache.Init(mobileCacheX);
			_apptViewCache.Init(mobileCacheX);
			_apptViewItemCache.Init(mobileCacheX);
			_clinicCache.Init(mobileCacheX);
			_defCache.Init(mobileCacheX);
			_operatoryCache.Init(mobileCacheX);
			_pharmacyCache.Init(mobileCacheX);
			_provCache.Init(mobileCacheX);
		}

		protected override async Task OnEnd() {
			//Unregister the cache classes created while the user was logged on on app close
			Unregister();
		}

		/// <summary>
		/// Register and unregister both use this list, so a cache added here is handled by both.
		/// </summary>
		private IEnumerable<object> GetCacheClasses() {
			return new List<object>
			{
				_patImagesCache, _mobileCacheX, _appointmentTypeCache, _apptViewCache, _apptViewItemCache,_clinicCache, _defCache,
				_operatoryCache, _pharmacyCache, _provCache
			};
		}

		public override void Unregister() {
			Injection.UnregisterCaches(GetCacheClasses());
		}

		public List<Tuple<SignalType, DateTime>> GetLastSignalTimes() {
			// Only signal types whose attribute marks them valid for ELVOVEL are asked for.
			var listNeededSignals = Enum.GetValues(typeof(SignalType)).Cast<SignalType>()
				.Where(x => x.GetAttributeOfType<SignalTypeAttribute>().IsValidForELVOVEL).ToList();
			return GetLastSignalTimes(listNeededSignals);
		}

		/// <summary>
		/// Caches are resolved through Injection rather than the fields, so this clears whichever
		/// instances are registered.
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
