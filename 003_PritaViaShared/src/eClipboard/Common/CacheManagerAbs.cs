using System;
using System.Collections.Generic;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.eClipboard.Common {
	public abstract class CacheManagerAbs<T> : ManagerAbs, IRepairXamModelFKs where T : new() {
		/// <summary>
		/// There is one shared instance per closed generic type. ClearInstance replaces it rather
		/// than resetting its fields.
		/// </summary>
		public static T Inst { get; private set; } = new T();

		///<summary>The difference between local time and server time in milliseconds.</summary>
		public int LocalOffsetMS;
		/// <summary>
		/// Estimated server time is local time shifted by the measured offset. For example, an
		/// offset of -1500 reads 1.5 seconds behind the local clock.
		/// </summary>
		public DateTime DateTimeServer { get { return DateTime.Now.AddMilliseconds(LocalOffsetMS); } }
		public MobileCacheResultX LastSignalResult { get; set; } = new MobileCacheResultX();

		public abstract void ClearCacheChanges();
		public abstract void Unregister();

		#region Manager methods
		public override void ClearInstance() {
			//This is like a constructor and can be used to reset the instance.
			Inst = new T();
			// The replacement instance registers itself as the FK repair handler, so repairs route
			// through the newest instance.
			ProcessXamarin.SetRepairXamModelFKHandler(this);
		}

		///<summary>Returns a list of tuples that represent the newest signal time for the given signal types.</summary> 
		public List<Tuple<SignalType,DateTime>> GetLastSignalTimes(List<SignalType> signalTypes) {
			List<Tuple<SignalType,DateTime>> listSignalNewestDatetimes=new List<Tuple<SignalType,DateTime>>();
			// Duplicate types yield duplicate tuples. Types with no case here are silently
			// skipped.
			foreach(SignalType signalTypeCur in signalTypes) {
				switch(signalTypeCur) {
					case SignalType.Appointment:
						var currentAppointmentsVM=Injection.ResolveVM<AppointmentsVM>();
						// Appointments contribute a tuple only while an AppointmentsVM exists with
						// signaling on. The result can therefore hold fewer entries than
						// requested.
						if(currentAppointmentsVM!=null && currentAppointmentsVM.IsAppointmentSignalingOn) {
							listSignalNewestDatetimes.Add(new Tuple<SignalType,DateTime>(signalTypeCur,currentAppointmentsVM.LastSignalValidTime));
						}
						break;
					case SignalType.AppointmentType:
						var appointmentTypeCache=Injection.ResolveCache<AppointmentTypeCache>();
						listSignalNewestDatetimes.Add(appointmentTypeCache.GetSignalTuple());
						break;
					case SignalType.ApptView:
						var apptViewCache=Injection.ResolveCache<ApptViewCache>();
						listSignalNewestDatetimes.Add(apptViewCache.GetSignalTuple());
						break;
					case SignalType.ApptViewItem:
						var apptViewItemCache=Injection.ResolveCache<ApptViewItemCache>();
						listSignalNewestDatetimes.Add(apptViewItemCache.GetSignalTuple());
						break;
					case SignalType.Clinic:
						var clinicCache=Injection.ResolveCache<ClinicCache>();
						listSignalNewestDatetimes.Add(clinicCache.GetSignalTuple());
						break;
					case SignalType.Def:
						var defCache=Injection.ResolveCache<DefCache>();
						listSignalNewestDatetimes.Add(defCache.GetSignalTuple());
						break;
					case SignalType.Operatory:
						var operatoryCache=Injection.ResolveCache<OperatoryCache>();
						listSignalNewestDatetimes.Add(operatoryCache.GetSignalTuple());
						break;
					case SignalType.Pharmacy:
						var pharmacyCache=Injection.ResolveCache<PharmacyCache>();
						listSignalNewestDatetimes.Add(pharmacyCache.GetSignalTuple());
						break;
					case SignalType.Pref:
						var prefCache=Injection.ResolveCache<MobileCacheX>();
						// Prefs have no signal tuple of their own, so the mobile cache's refresh
						// time stands in for them.
						listSignalNewestDatetimes.Add(new Tuple<SignalType, DateTime>(SignalType.Pref,prefCache.TimeRefreshed));
						break;
					case SignalType.Provider:
						var providerCache=Injection.ResolveCache<ProviderCache>();
						listSignalNewestDatetimes.Add(providerCache.GetSignalTuple());
						break;
					case SignalType.SMS:
						listSignalNewestDatetimes.Add(new Tuple<SignalType, DateTime>(SignalType.SMS,SmsManager.Inst.LastRefreshServerTime));
						break;
				}
			}
			return listSignalNewestDatetimes;
		}

		///<summary>Repairs all FKs in objCur if it is a supported type. Returns true if something was changed.
		///Repairs/creates copies of XamModel objects to a new copy to trigger PropertyChanged events for the outer object.
		///forSignalProcessing indicates whether the repair is to run the signal processor or validate in FillEntityForWeb... there is a difference.</summary>
		public bool RepairForeignKeys(object objCur,bool isForSignalProcessing=false) {
			// Non-XamModel input and null are reported as unchanged.
			if(objCur==null || !(objCur is XamModel)) {
				return false;
			}
			bool wereChanges=false;
			var appointment=objCur as AppointmentX;
			if(appointment!=null) {
				// Each relinked reference replaces the property with the instance from the cache,
				// so bindings on the outer object see a new object.
				appointment.Provider=RepairXamModel(appointment.Provider,appointment.ProvNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing,ref wereChanges);
				appointment.Hygienist=RepairXamModel(appointment.Hygienist,appointment.HygNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing,ref wereChanges);
				appointment.Operatory=RepairXamModel(appointment.Operatory,appointment.OperatoryNum,Injection.ResolveCache<OperatoryCache>(),isForSignalProcessing,ref wereChanges);
				appointment.Clinic=RepairXamModel(appointment.Clinic,appointment.ClinicNum,Injection.ResolveCache<ClinicCache>(),isForSignalProcessing,ref wereChanges);
				appointment.ConfirmedDef=RepairXamModel(appointment.ConfirmedDef,appointment.ConfirmedDefNum,Injection.ResolveCache<DefCache>(),isForSignalProcessing,ref wereChanges);
				appointment.AppointmentType=RepairXamModel(appointment.AppointmentType,appointment.AppointmentTypeNum,Injection.ResolveCache<AppointmentTypeCache>(),isForSignalProcessing,ref wereChanges);
			}
			var userod=objCur as UserOdX;
			if(userod!=null) {
				userod.Prov=RepairXamModel(userod.Prov,userod.ProvNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing,ref wereChanges);
			}
			var perioexam=objCur as PerioExamX;
			if(perioexam!=null) {
				perioexam.Provider=RepairXamModel(perioexam.Provider,perioexam.ProvNum,Injection.ResolveCache<ProviderCache>(),isForSignalProcessing,ref wereChanges);
			}
			var blockout=objCur as BlockoutX;
			if(blockout!=null) {
				blockout.BlockoutTypeDef=RepairXamModel(blockout.BlockoutTypeDef,blockout.BlockoutTypeDefNum,Injection.ResolveCache<DefCache>(),isForSignalProcessing,ref wereChanges);
			}
			return wereChanges;
		}

		private T RepairXamModel<T>(T xamModelCur,long pk,CacheSignalX<T> cache,bool isForSignalProcessing,ref bool wereChanges) where T:XamModel,new() {
			if(!isForSignalProcessing) {
				// Outside signal processing every reference is re-looked-up. A missing PK yields
				// null, and only a found record counts as a change.
				var xamModel=cache.GetOneByPK(pk,false);
				wereChanges=wereChanges || xamModel!=null;
				return xamModel;
			}
			else {//signal processing
				//Check to see if the pk of the xamModel is in the server delete list(used by signal processing). If so, then reload it.
				if(!cache.ListModifiedPKs.Contains(pk)){
					//Simplest case for speed because we are checking a lot of FKs.  Save all that other system stuff for the cache XamModels where we needed all the encapsulated features.
					return xamModelCur;
				}
				var xamModel=cache.GetOneByPK(pk,false);
				// A reload counts as a change even when the lookup returns null, so deleted
				// references still trigger a refresh.
				wereChanges=true;
				return xamModel;
			}
			
		}

		///<summary>Repairs all FKs of all Xammodel's in all properties in the viewmodel with the FK validator.Caller should also refresh the view's logic if needed.</summary>
		public void RepairVMForeignKeysForSignals(ViewModelBase viewModelBase) {
			bool xamModelsChanged=false;
			//Process each cache observable object in view model with the FK validator in ClassPropertyChangedBehavior
			foreach(var prop in ((object)viewModelBase).GetType().GetProperties(System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance)) {
				// Read-only or write-only properties and those declared on the Xamarin base
				// classes are not walked.
				if(!prop.CanRead || !prop.CanWrite || prop.DeclaringType.In(typeof(ExtendedBindableObject),typeof(Xamarin.Forms.BindableObject))) {
					//Skip properties from Xamarin base
					continue;
				}
				xamModelsChanged|=ProcessXamarin.RepairClassRecursize(prop.GetValue(viewModelBase),true);
			}
			foreach(var field in ((object)viewModelBase).GetType().GetFields(System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance)) {
				if(field.DeclaringType.In(typeof(ExtendedBindableObject),typeof(Xamarin.Forms.BindableObject))) {
					//Skip properties from Xamarin base
					continue;
				}
				// Field repairs are applied but never set xamModelsChanged, so changes found only
				// in fields raise no notification.
				ProcessXamarin.RepairClassRecursize(field.GetValue(viewModelBase),true);
			}
			if(xamModelsChanged) {
				// One notification for all properties after the whole walk avoids raising events
				// per property.
				viewModelBase.RaisePropertyChangedAll();
			}
		}
		
		#endregion
	}
}
