/*
 * Holds the mobile client's in-memory reference data and keeps it in step with the server. OnInit
 * fetches one cache result for the preferred clinic and current user, records the server clock
 * offset, and seeds six per-type caches from that result. GetLastSignalTimes reports a
 * last-refresh time per signal type for polling. RepairForeignKeys and
 * RepairVMForeignKeysForSignals use the caches to reattach related objects (providers,
 * operatories, clinics, defs, appointment types) to models by their key numbers. The manager
 * registers itself with ProcessXamarin as the key-repair handler in OnInit and again whenever
 * ClearInstance replaces the singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using AppointmentsVM = PritaVia.Shared.eClipboard.Staff.AppointmentsVM;

namespace PritaVia.Shared.MobileWeb {
	public class CacheManager : ManagerAbs, IRepairXamModelFKs {

		/// <summary>
		/// Singleton shared by the app; GetLastSignalTimes reads its caches through Inst rather
		/// than this, so after ClearInstance it reports the new instance's caches.
		/// </summary>
		public static CacheManager Inst { get; private set; }=new CacheManager();

		public ImageCache<long, string> PatImagesCache { get; private set; } = new ImageCache<long, string>();

		public MobileCacheX MobileCacheX { get; set; } = new MobileCacheX();

		/// <summary>
		/// Milliseconds to add to device time to get server time, set once in OnInit; as an int it
		/// covers roughly plus or minus 24.8 days.
		/// </summary>
		private int _localOffsetMS;
		/// <summary>
		/// Example: if the server reports 10:00:05 when the device clock reads 10:00:00, the offset
		/// is 5000 and this returns device now plus 5 seconds.
		/// </summary>
		public DateTime DateTimeServer {
			get {
				return DateTime.Now.AddMilliseconds(_localOffsetMS);
			}
		}
		public AppointmentTypeCache AppointmentTypeCache { get; } = new AppointmentTypeCache();

		public ClinicCache ClinicCache { get; } = new ClinicCache();

		public DefCache DefCache { get; } = new DefCache();

		public OperatoryCache OperatoryCache { get; } = new OperatoryCache();

		public PharmacyCache PharmacyCache { get; } = new PharmacyCache();

		public ProviderCache ProvCache { get; } = new ProviderCache();

		public MobileCacheResultX LastSignalResult { get; set; } = new MobileCacheResultX();

		/// <summary>
		/// Swaps in a fresh, uninitialized manager and points the repair handler at it, so repairs
		/// stop using the old instance's caches.
		/// </summary>
		public override void ClearInstance() {
			Inst = new CacheManager();
			ProcessXamarin.SetRepairXamModelFKHandler(Inst);
		}

		protected override async Task OnInit() {
			ProcessXamarin.SetRepairXamModelFKHandler(this);
			// The request covers a single clinic, the preferred one; if the call throws, nothing
			// below runs and the offset and caches keep their previous values.
			MobileCacheResultX cacheAllResult = await Injection.Resolve<IMWLogin>().GetMobileCache(new List<long>() { PreferenceXamCache.Inst.ClinicNum }, PreferenceXamCache.Inst.CurUserNum);
			MobileCacheX = cacheAllResult.MobileCache;
			// Measured after the await completes, so request latency is folded into the offset.
			_localOffsetMS = (int)(cacheAllResult.MobileCache.DateTimeServerOnInit - DateTime.Now).TotalMilliseconds;
			AppointmentTypeCache.Init(cacheAllResult);
			ClinicCache.Init(cacheAllResult);
			DefCache.Init(cacheAllResult);
			OperatoryCache.Init(cacheAllResult);
			PharmacyCache.Init(cacheAllResult);
			ProvCache.Init(cacheAllResult);
		}

		/// <summary>
		/// Builds one (signal type, time) pair for each SignalType value that has a case below;
		/// values with no case add nothing, and Appointment is added only while appointment
		/// signaling is on.
		/// </summary>
		public List<Tuple<SignalType,DateTime>> GetLastSignalTimes() {
			List<Tuple<SignalType, DateTime>> retVal = new List<Tuple<SignalType, DateTime>>();
			foreach (SignalType signalTypeCur in Enum.GetValues(typeof(SignalType)).Cast<SignalType>().ToList()) {
				switch (signalTypeCur) {
					case SignalType.Appointment:
						if (AppointmentsVM.Inst.IsAppointmentSignalingOn) {
							retVal.Add(new Tuple<SignalType, DateTime>(SignalType.Appointment, AppointmentsVM.Inst.LastSignalValidTime)); //Only getting refreshes from Appts signal if Appts tab is showing.
						}
						break;
					case SignalType.ApptType:
						retVal.Add(CacheManager.Inst.AppointmentTypeCache.GetSignalTuple());
						break;
					case SignalType.Clinic:
						retVal.Add(CacheManager.Inst.ClinicCache.GetSignalTuple());
						break;
					case SignalType.Def:
						retVal.Add(CacheManager.Inst.DefCache.GetSignalTuple());
						break;
					case SignalType.Operatory:
						retVal.Add(CacheManager.Inst.OperatoryCache.GetSignalTuple());
						break;
					case SignalType.Pharmacy:
						retVal.Add(CacheManager.Inst.PharmacyCache.GetSignalTuple());
						break;
					case SignalType.CurPatient:
						retVal.Add(new Tuple<SignalType,DateTime>(SignalType.CurPatient,CacheManager.Inst.MobileCacheX.TimeRefreshed));//Pat time refreshed is set as soon as a pat is selected and no manager.
						break;
					case SignalType.Provider:
						retVal.Add(CacheManager.Inst.ProvCache.GetSignalTuple());
						break;
					case SignalType.Message:
						retVal.Add(new Tuple<SignalType, DateTime>(SignalType.Message, SmsManager.Inst.LastRefreshServerTime));
						break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns false for anything that is not a XamModel; otherwise, for appointments, users,
		/// perio exams and blockouts, each related object is replaced by a lookup of its key in the
		/// matching cache, and the result is true if any lookup reported a change.
		/// </summary>
		public bool RepairForeignKeys(object objCur, bool isForSignalProcessing = false) {
			if (!(objCur is XamModel)) {
				return false;
			}
			bool wereChanges = false;
			AppointmentX appt = objCur as AppointmentX;
			if (appt != null) {
				appt.Provider = RepairXamModel(appt.Provider, appt.ProvNum, ProvCache, isForSignalProcessing, ref wereChanges);
				// Hygienists are providers, so they are resolved from the same provider cache as
				// Provider.
				appt.Hygienist = RepairXamModel(appt.Hygienist, appt.HygNum, ProvCache, isForSignalProcessing, ref wereChanges);
				appt.Operatory = RepairXamModel(appt.Operatory, appt.OperatoryNum, OperatoryCache, isForSignalProcessing, ref wereChanges);
				appt.Clinic = RepairXamModel(appt.Clinic, appt.ClinicNum, ClinicCache, isForSignalProcessing, ref wereChanges);
				appt.ConfirmedDef = RepairXamModel(appt.ConfirmedDef, appt.ConfirmedDefNum, DefCache, isForSignalProcessing, ref wereChanges);
				appt.AppointmentType = RepairXamModel(appt.AppointmentType, appt.AppointmentTypeNum, AppointmentTypeCache, isForSignalProcessing, ref wereChanges);
			}
			UserOdX userOdX = objCur as UserOdX;
			if (userOdX != null) {
				userOdX.Prov = RepairXamModel(userOdX.Prov, userOdX.ProvNum, ProvCache, isForSignalProcessing, ref wereChanges);
			}
			PerioExamX perioExam = objCur as PerioExamX;
			if (perioExam != null) {
				perioExam.Provider = RepairXamModel(perioExam.Provider, perioExam.ProvNum, ProvCache, isForSignalProcessing, ref wereChanges);
			}
			BlockoutX blockout = objCur as BlockoutX;
			if (blockout != null) {
				blockout.BlockoutTypeDef = RepairXamModel(blockout.BlockoutTypeDef, blockout.BlockoutTypeDefNum, DefCache, isForSignalProcessing, ref wereChanges);
			}
			return wereChanges;
		}

		///<summary>Returns the cached model for the given pk.
		///When processing signals, only pks that were modified are looked up again; otherwise the current model is returned.
		///wereChanges is set to true when a model was found or replaced.</summary>
		private T RepairXamModel<T>(T xamModelCur, long pk, CacheSignalX<T> cache, bool isForSignalProcessing, ref bool wereChanges) where T : XamModel, new() {
			T retVal;
			// Outside signal processing the property is always overwritten with the lookup result,
			// which is null when the key is not cached; wereChanges becomes true only on a
			// non-null hit.
			if (!isForSignalProcessing) {
				retVal = cache.GetOneByPK(pk, false);
				wereChanges |= (retVal != null);
				return retVal;
			}
			//If We are processing signals, want to update faster providing object without causing the whole thing to fire propertychanged
			if (!cache.ListModifiedPKs.Contains(pk)) {//new list that contains the pks that we are listening for. This is only used for signal processing.
				return xamModelCur;
			}
			retVal = cache.GetOneByPK(pk, false);//don't fire propertychanged until the end for the parent. 
			// In signal mode a modified key counts as a change even if the lookup returns null.
			wereChanges = true;
			return retVal;
		}

		/// <summary>
		/// Uses reflection to walk the view model's public instance properties and fields, repairs
		/// each value recursively in signal mode, and raises change notifications for all
		/// properties once at the end when a property repair reported changes.
		/// </summary>
		public void RepairVMForeignKeysForSignals(ViewModelBase viewModelBase) {
			bool wereChanges = false;
			//get properties
			foreach (var propertyInfo in viewModelBase.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)) {
				// Properties lacking a getter or setter are skipped.
				if (!propertyInfo.CanRead || !propertyInfo.CanWrite) {
					continue;
				}
				if (propertyInfo.DeclaringType.In(typeof(ExtendedBindableObject), typeof(BindableObject))) { //don't want to repair these since they are not xammodels
					continue;
				}
				wereChanges |= ProcessXamarin.RepairClassRecursize(propertyInfo.GetValue(viewModelBase), isForSignalProcessing: true);
			}
			//get fields
			foreach (var fieldInfo in viewModelBase.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)) {
				if (fieldInfo.DeclaringType.In(typeof(ExtendedBindableObject), typeof(BindableObject))) { //don't want to repair these since they are not xammodels
					continue;
				}
				ProcessXamarin.RepairClassRecursize(fieldInfo.GetValue(viewModelBase), isForSignalProcessing: true);
			}
			if (wereChanges) {
				viewModelBase.RaisePropertyChangedAll();
			}
		}

		/// <summary>
		/// Calls ClearCacheChanges on the same six caches that OnInit seeds.
		/// </summary>
		public void ClearCacheChanges() {
			AppointmentTypeCache.ClearCacheChanges();
			ClinicCache.ClearCacheChanges();
			DefCache.ClearCacheChanges();
			OperatoryCache.ClearCacheChanges();
			PharmacyCache.ClearCacheChanges();
			ProvCache.ClearCacheChanges();
		}
    }
}
