/*
 * Generic base for cache managers: it keeps one static instance per concrete manager type and
 * re-points navigation references on mobile models at objects held in the per-entity caches.
 * RepairForeignKeys switches on a model's runtime type and passes each foreign-key pair to
 * RepairXamModel with the matching cache from Injection. RepairVMForeignKeysForSignals walks a
 * view model's public members and hands each value to RenneRen.ProcessXamarin.RepairClassRecursize
 * in signal mode. GetLastSignalTimes reports, for each requested signal type, the last time its
 * source refreshed. ClearInstance resets the shared instance and registers this object as the
 * repair handler for ProcessXamarin.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.eClipboard.Common
{
    /// <summary>
    /// T must have a parameterless constructor because the static Inst is built with new T(), both
    /// at type initialization and in ClearInstance.
    /// </summary>
    public abstract class CacheManagerAbs<T> : ManagerAbs, RenneRen.IRepairXamModelFKs where T : new()
    {
        /// <summary>
        /// Static per closed generic type, so each derived manager type gets its own Inst; the
        /// private setter means only ClearInstance can swap it.
        /// </summary>
        public static T Inst { get; private set; } = new T();

        public RenneRen.MobileCacheResultX LastSignalResult { get; set; } = new RenneRen.MobileCacheResultX();

        /// <summary>
        /// Millisecond offset added to the local clock to estimate server time; with an offset of
        /// -1500, DateTimeServer reads 1.5 seconds earlier than DateTime.Now.
        /// </summary>
        public int LocalOffsetMS;
        public DateTime DateTimeServer => DateTime.Now.AddMilliseconds(LocalOffsetMS); // ms


        public bool RepairForeignKeys(
                object objCur,
                bool isForSignalProcessing = false)
        {
            // Anything that is not a XamModel returns false without being touched.
            if (!(objCur is RenneRen.XamModel))
                return false; //These methods SHOULD NEVER be called on non-xammodels


            // Passed by ref into every RepairXamModel call, so it ends true if any single foreign
            // key reported a change.
            bool wereChanges = false;
            switch (objCur)
            {
                case RenneRen.AppointmentX appt:

                    // Provider and Hygienist both resolve from ProviderCache but by different
                    // keys, ProvNum and HygNum.
                    appt.Provider = RepairXamModel(appt.Provider, appt.ProvNum, Injection.ResolveCache<ProviderCache>(), isForSignalProcessing, ref wereChanges);
                    appt.Hygienist = RepairXamModel(appt.Hygienist, appt.HygNum, Injection.ResolveCache<ProviderCache>(), isForSignalProcessing, ref wereChanges);
                    appt.Operatory = RepairXamModel(appt.Operatory, appt.OperatoryNum, Injection.ResolveCache<OperatoryCache>(), isForSignalProcessing, ref wereChanges);
                    appt.Clinic = RepairXamModel(appt.Clinic, appt.ClinicNum, Injection.ResolveCache<ClinicCache>(), isForSignalProcessing, ref wereChanges);
                    appt.ConfirmedDef = RepairXamModel(appt.ConfirmedDef, appt.ConfirmedDefNum, Injection.ResolveCache<DefCache>(), isForSignalProcessing, ref wereChanges);
                    appt.AppointmentType = RepairXamModel(appt.AppointmentType, appt.AppointmentTypeNum, Injection.ResolveCache<AppointmentTypeCache>(), isForSignalProcessing, ref wereChanges);

                    break;

                case RenneRen.UserOdX user:

                    user.Prov = RepairXamModel(user.Prov, user.ProvNum, Injection.ResolveCache<ProviderCache>(), isForSignalProcessing, ref wereChanges);

                    break;

                case RenneRen.PerioExamX perioExam:

                    perioExam.Provider = RepairXamModel(perioExam.Provider, perioExam.ProvNum, Injection.ResolveCache<ProviderCache>(), isForSignalProcessing, ref wereChanges);
                    break;

                case RenneRen.BlockoutX blockout:

                    blockout.BlockoutTypeDef = RepairXamModel(blockout.BlockoutTypeDef, blockout.BlockoutTypeDefNum, Injection.ResolveCache<DefCache>(), isForSignalProcessing, ref wereChanges);

                    break;

                default:
                    // Model types without a case here report no change and keep their references
                    // as they are.
                    return false;

            }

            return wereChanges;

        }

        private T0 RepairXamModel<T0>(T0 xamModelCur, long pk, CacheSignalX<T0> cache, bool isForSignalProcessing, ref bool wereChanges) where T0 : RenneRen.XamModel, new()
        {

            // case 1: !isForSignalProcessing:
            //  - We just need a correct object to reference.
            // case 2: isForSignalProcessing && objPK in ListModifiedPKs:
            //  - FK object either already changed, or new, so  we need to replace with a correct object.
            // case 3: isForSignalProcessing && >>!<< objPK in ListModifiedPKs:
            //  - FK object is not new.
            //  - This is where we need to SKIP retrieving a new object, in order to prevent duplicate references which we would get by replacing.
            //  - thus in this case we return what was already referenced as the FK in this XamModel.
            if (!isForSignalProcessing)
            {
                // Outside signal processing the reference is always overwritten with the cache
                // lookup, even when that lookup is null.
                T0 xamModel = cache.GetOneByPK(pk, false);
                // Counts as a change only when the lookup found an object; a null result still
                // replaces the old reference.
                wereChanges = wereChanges || xamModel != null;
                return xamModel;
            }

            // During signal processing an unmodified key keeps the existing reference and leaves
            // wereChanges as it was.
            if (!cache.ListModifiedPKs.Contains(pk))
                return xamModelCur;


            T0 returnFKToCheck = cache.GetOneByPK(pk, false);
            // A modified key always counts as a change, whatever the lookup returned, so callers
            // will refresh.
            wereChanges = true;
            return returnFKToCheck;

        }


        public void RepairVMForeignKeysForSignals(ViewModelBase viewModelBase)
        {

            bool wereChanges = false;

            foreach (PropertyInfo prop in viewModelBase.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {

                // Skips members that are not both readable and writable, and members declared on
                // the bindable base classes, so only the view model's own state is walked.
                if (!(prop.CanRead && prop.CanWrite) || prop.DeclaringType.In(new[] { typeof(ExtendedBindableObject), typeof(Xamarin.Forms.BindableObject) }))
                    continue;

                // The true argument puts the recursive repair in signal mode, so only keys listed
                // in each cache's ListModifiedPKs get replaced.
                wereChanges |= RenneRen.ProcessXamarin.RepairClassRecursize(prop.GetValue(viewModelBase), true);

            }

            foreach (FieldInfo fieldInfo in viewModelBase.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (fieldInfo.DeclaringType.In(new[] { typeof(ExtendedBindableObject), typeof(Xamarin.Forms.BindableObject) }))
                    continue;

                RenneRen.ProcessXamarin.RepairClassRecursize(fieldInfo.GetValue(viewModelBase), true);
            }

            // Raises one notification covering all properties, not one per repaired property, and
            // only when a property repair reported a change.
            if (wereChanges)
                viewModelBase.RaisePropertyChangedAll();

        }


        /// <summary>
        /// Protected, so only derived managers can be constructed, such as through new T() for
        /// Inst.
        /// </summary>
        protected CacheManagerAbs()
        {


        }

        /// <summary>
        /// Returns one tuple per handled entry in signalTypes, in input order; unlisted types add
        /// nothing, and repeated types add repeated tuples.
        /// </summary>
        public List<Tuple<RenneRen.SignalType, DateTime>> GetLastSignalTimes(List<RenneRen.SignalType> signalTypes)
        {

            var retVal = new List<Tuple<RenneRen.SignalType, DateTime>>();

            foreach (var signalType in signalTypes)
            {

                switch (signalType)
                {

                    case RenneRen.SignalType.Appointment:
                        var apptsVM = Injection.ResolveVM<AppointmentsVM>();
                        // Appointment times are added only when the view model resolves and has
                        // signaling on; otherwise that type is omitted.
                        if (apptsVM != null && apptsVM.IsAppointmentSignalingOn)
                            retVal.Add(new Tuple<RenneRen.SignalType, DateTime>(RenneRen.SignalType.Appointment, apptsVM.LastSignalValidTime));
                        break;

                    case RenneRen.SignalType.ApptType:
                        retVal.Add(Injection.ResolveCache<AppointmentTypeCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.ApptView:
                        retVal.Add(Injection.ResolveCache<ApptViewCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.ApptViewItem:
                        retVal.Add(Injection.ResolveCache<ApptViewItemCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.Clinic:
                        retVal.Add(Injection.ResolveCache<ClinicCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.Def:
                        retVal.Add(Injection.ResolveCache<DefCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.Operatory:
                        retVal.Add(Injection.ResolveCache<OperatoryCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.Pharmacy:
                        retVal.Add(Injection.ResolveCache<PharmacyCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.Mobile:
                        // Mobile and Sms build their tuples from refresh timestamps rather than
                        // from a cache's GetSignalTuple.
                        retVal.Add(new Tuple<RenneRen.SignalType, DateTime>(RenneRen.SignalType.Mobile, Injection.ResolveCache<RenneRen.MobileCacheX>().TimeRefreshed));
                        break;

                    case RenneRen.SignalType.Provider:
                        retVal.Add(Injection.ResolveCache<ProviderCache>().GetSignalTuple());
                        break;

                    case RenneRen.SignalType.Sms:
                        retVal.Add(new Tuple<RenneRen.SignalType, DateTime>(RenneRen.SignalType.Sms, SmsManager.Inst.LastRefreshServerTime));
                        break;

                }

            }

            return retVal;

        }


        public abstract void ClearCacheChanges();
        public abstract void Unregister();


        public override void ClearInstance()
        {
            // A fresh T replaces the shared instance, discarding any state the previous one held.
            Inst = new T();
            // Registers the object this method was called on, not the new Inst, as the handler
            // ProcessXamarin uses for foreign-key repair.
            RenneRen.ProcessXamarin.SetRepairXamModelFKHandler(this);
        }

    }
}
