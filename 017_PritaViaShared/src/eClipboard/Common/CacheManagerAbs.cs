using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Reflection;

namespace PritaVia.Shared.eClipboard.Common
{
	///<summary>The TVM is a singleton and is a layer of protection between the local cache and all the VMs in the system. We used to create instances of these individually, but that stopped working in the original
	///eCopy application after we added 50 table caches. It became too slow. This is a global class that all VMs can resolve to.</summary>
	public abstract class CacheManagerAbs<T> : ManagerAbs, IRepairXamModelFKs where T : new()
	{
		///<summary>Instead of using the local phone time, we use this calculation which represents what our best guess is as to what the time is for the current DB.
		///There are some Staff places where we need to show a time and it ultimately hits the DB this way as well. SMS does not, but it does record the time it went out, so we don't
		///need to worry about syncing with the phone in this case.</summary>
		public int LocalOffsetMS;
		/// <summary>
		/// Adds the stored offset to the device clock, so an offset of -90000 shows a time 90
		/// seconds behind the tablet.
		/// </summary>
		public DateTime DateTimeServer => DateTime.Now.AddMilliseconds(LocalOffsetMS);
		/// <summary>
		/// Created once per closed generic type; ClearInstance swaps in a fresh object rather than
		/// clearing fields in place.
		/// </summary>
		public static T Inst { get; private set; } = new T();
		public abstract void ClearCacheChanges();
		///<summary>Each TVM exposes this so we can call it from each TVM, but the ABS does not want to know all of them so they have to unreg
		///otherwise all exceptions.OnChangeUI events etc will fire in the background even though user is on login page.</summary>
		public abstract void Unregister();

		/// <summary>
		/// Replaces the shared instance and re-registers this object as the foreign key repair
		/// handler, so callers holding the old Inst keep stale data.
		/// </summary>
		public override void ClearInstance() {
			Inst = new T();
			ProcessXamarin.SetRepairXamModelFKHandler(this);
		}
		
		/// <summary>
		/// Returns one tuple per requested type that has a source, in request order; unknown types
		/// are skipped, and appointments are skipped when their VM is missing or signaling is off.
		/// </summary>
		public List<Tuple<SignalType, DateTime>> GetLastSignalTimes(List<SignalType> signalTypes) {
			var retVal = new List<Tuple<SignalType, DateTime>>();
			foreach(SignalType signalTypeCur in signalTypes) {
				switch(signalTypeCur) {
					case SignalType.Appointment:
						var apptsVm = Injection.ResolveVM<AppointmentsVM>();
						if(apptsVm!=null && apptsVm.IsAppointmentSignalingOn) {							
							retVal.Add(new Tuple<SignalType, DateTime>(SignalType.Appointment, apptsVm.LastSignalValidTime));
						}
						break;
					case SignalType.AppointmentType:
						retVal.Add(Injection.ResolveCache<AppointmentTypeCache>().GetSignalTuple());
						break;
					case SignalType.ApptView:
						retVal.Add(Injection.ResolveCache<ApptViewCache>().GetSignalTuple());
						break;
					case SignalType.ApptViewItem:
						retVal.Add(Injection.ResolveCache<ApptViewItemCache>().GetSignalTuple());
						break;
					case SignalType.Clinic:
						retVal.Add(Injection.ResolveCache<ClinicCache>().GetSignalTuple());
						break;
					case SignalType.Def:
						retVal.Add(Injection.ResolveCache<DefCache>().GetSignalTuple());
						break;
					case SignalType.Operatory:
						retVal.Add(Injection.ResolveCache<OperatoryCache>().GetSignalTuple());
						break;
					case SignalType.Pharmacy:
						retVal.Add(Injection.ResolveCache<PharmacyCache>().GetSignalTuple());
						break;
					case SignalType.Preference:
						// Preferences report the mobile cache refresh time instead of a table
						// cache signal tuple.
						retVal.Add(new Tuple<SignalType, DateTime>(SignalType.Preference, Injection.ResolveCache<MobileCacheX>().TimeRefreshed));//This line is intriguing because mobileCache is not actually caching a DB table.
						break;
					case SignalType.Provider:
						retVal.Add(Injection.ResolveCache<ProviderCache>().GetSignalTuple());
						break;
					case SignalType.Sms:
						// SMS reports the server time of its last refresh, so no device offset is
						// involved.
						retVal.Add(new Tuple<SignalType, DateTime>(SignalType.Sms, SmsManager.Inst.LastRefreshServerTime));
						break;
				}
			}
			return retVal;
		}
		public MobileCacheResultX LastSignalResult { get; set; } = new MobileCacheResultX();
		#region Repair Xam Model FK
		///<summary>Relationships often get lost. We repair them in a downward direction, otherwise we would expose VMs to a cache. Also only signals for now which are in IsForSignalProcessing.</summary>
		public bool RepairForeignKeys(object objCur,bool isForSignalProcessing=false) {
			// Anything that is not a XamModel is left untouched and reports no change.
			XamModel modelCur=objCur as XamModel;
			if(modelCur==null) {
				return false;
			}
			var wereAnyChanges=false;
			var apptCur=objCur as AppointmentX;
			if(apptCur!=null) {
				// Each related model is relinked from its cache using the key number stored on the
				// record; key fields are read, never written.
				apptCur.Provider=RepairXamModel<ProviderX>(apptCur.Provider,apptCur.ProvNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing, ref wereAnyChanges);
				apptCur.Hygienist=RepairXamModel<ProviderX>(apptCur.Hygienist,apptCur.HygNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing, ref wereAnyChanges);
				apptCur.Operatory=RepairXamModel<OperatoryX>(apptCur.Operatory,apptCur.OperatoryNum,Injection.ResolveCache<OperatoryCache>(), isForSignalProcessing, ref wereAnyChanges);
				apptCur.Clinic=RepairXamModel<ClinicX>(apptCur.Clinic,apptCur.ClinicNum,Injection.ResolveCache<ClinicCache>(),isForSignalProcessing, ref wereAnyChanges);
				apptCur.ConfirmedDef=RepairXamModel<DefX>(apptCur.ConfirmedDef,apptCur.ConfirmedDefNum,Injection.ResolveCache<DefCache>(),isForSignalProcessing, ref wereAnyChanges);
				apptCur.AppointmentType=RepairXamModel<AppointmentTypeX>(apptCur.AppointmentType,apptCur.AppointmentTypeNum,Injection.ResolveCache<AppointmentTypeCache>(),isForSignalProcessing, ref wereAnyChanges);
			}
			var userCur=objCur as UserOdX;
			if(userCur!=null) {
				userCur.Prov=RepairXamModel<ProviderX>(userCur.Prov,userCur.ProvNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing, ref wereAnyChanges);
			}
			var perioExamCur=objCur as PerioExamX;
			if(perioExamCur!=null) {
				perioExamCur.Provider=RepairXamModel<ProviderX>(perioExamCur.Provider,perioExamCur.ProvNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing, ref wereAnyChanges);
			}
			var blockoutCur=objCur as BlockoutX;
			if(blockoutCur!=null) {
				blockoutCur.BlockoutTypeDef=RepairXamModel<DefX>(blockoutCur.BlockoutTypeDef,blockoutCur.BlockoutTypeDefNum,Injection.ResolveCache<DefCache>(),isForSignalProcessing, ref wereAnyChanges);
			}
			return wereAnyChanges;
		}

		/// <summary>
		/// Outside signal processing the link is always replaced, even with null when the cache
		/// lacks the key, but only a found model counts as a change.
		/// </summary>
		private T0 RepairXamModel<T0>(T0 xamModelCur,long pk,CacheSignalX<T0> cache,bool isForSignalProcessing, ref bool wereChanges) where T0:XamModel,new() {
			if(!isForSignalProcessing) {
				T0 modelNew=cache.GetOneByPK(pk);
				wereChanges|=modelNew!=null;
				return modelNew;
			}
			// During signal processing, only keys the cache marks as modified are reloaded; all
			// others keep their current object.
			if(!cache.ListModifiedPKs.Contains(pk)) {
				return xamModelCur;
			}
			T0 model=cache.GetOneByPK(pk);
			// Counts as a change even when the lookup returns null, because the link was dropped.
			wereChanges=true;
			return model;
		}

		public void RepairVMForeignKeysForSignals(ViewModelBase viewModelBase) {
			var wereChanges=false;
			var properties=viewModelBase.GetType().GetProperties(BindingFlags.Instance|BindingFlags.Public);
			foreach(PropertyInfo pi in properties) {
				// Skips write-only, read-only and base binding properties so framework state is
				// not walked.
				if(!pi.CanRead || !pi.CanWrite || pi.DeclaringType.In(typeof(ExtendedBindableObject),typeof(BindableObject))) {
					continue;
				}
				// Only property results decide whether to raise change notifications; the field
				// pass below does not affect that.
				wereChanges|=ProcessXamarin.RepairClassRecursize(pi.GetValue(viewModelBase),true);
			}
			var fields=viewModelBase.GetType().GetFields(BindingFlags.Instance|BindingFlags.Public);//no fields on any VMs atm, doing for extensibility
			foreach(FieldInfo fi in fields) {
				if(fi.DeclaringType.In(typeof(ExtendedBindableObject),typeof(BindableObject))) {
					continue;
				}
				ProcessXamarin.RepairClassRecursize(fi.GetValue(viewModelBase),true);
			}
			// One blanket notification after all repairs, rather than one per property.
			if(wereChanges) {
				viewModelBase.RaisePropertyChangedAll();
			}
		}
		#endregion
	}
}
