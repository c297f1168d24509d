using PritaVia.Base;
using PritaVia.Shared.MobileWeb;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
    ///<summary>Do not instantiate.  Use PreferenceXamCache.Inst.  Our cache and database is keyed off of General Preferences and Special Preferences</summary>
    public class PreferenceXamCache : Cache<PreferenceXamName, string>
    {
        /// <summary>
        /// Settable so that a different instance can be swapped in.
        /// </summary>
        public static PreferenceXamCache Inst { get; set; } = new eClipboard.Common.PreferenceXamCache();
        /// <summary>
        /// Lets only one SQLite write run at a time, so writes for the same pref cannot race into
        /// duplicate inserts.
        /// </summary>
        private AsyncLock _lockSql = new AsyncLock(1, 1);

        #region Properties

        /// <summary>
        /// Each property checks its pref's attribute on every get and set. A type mismatch or a
        /// wrong app target throws.
        /// </summary>
        public string CurUserName { get => GetString(PreferenceXamName.CurUserName); set => SetString(PreferenceXamName.CurUserName, value); }
        public long CurUserNum { get => GetLong(PreferenceXamName.CurUserNum); set => SetLong(PreferenceXamName.CurUserNum, value); }
        ///<summary>The patient selected on the staff app, whose modules (treatment plans, payment plans) the pages show.</summary>
        public long CurPatNum { get => GetLong(PreferenceXamName.CurPatNum); set => SetLong(PreferenceXamName.CurPatNum, value); }
        /// <summary>
        /// Stored as DateTime.ToBinary, which keeps the Kind with the ticks.
        /// </summary>
        public DateTime DateTimeLastSmsSignal { get => GetDateTime(PreferenceXamName.DateTimeLastSmsSignal); set => SetDateTime(PreferenceXamName.DateTimeLastSmsSignal, value); }
        public bool DoFilterAutomatedMessages { get => GetBool(PreferenceXamName.DoFilterAutomatedMessages); set => SetBool(PreferenceXamName.DoFilterAutomatedMessages, value); }
        public bool DoVibrateOnNewMessage { get => GetBool(PreferenceXamName.DoVibrateOnNewMessage); set => SetBool(PreferenceXamName.DoVibrateOnNewMessage, value); }
        public bool IsBioAuthEnabled { get => GetBool(PreferenceXamName.IsBioAuthEnabled); set => SetBool(PreferenceXamName.IsBioAuthEnabled, value); }
        public bool IsPinEnabled { get => GetBool(PreferenceXamName.IsPinEnabled); set => SetBool(PreferenceXamName.IsPinEnabled, value); }
        /// <summary>
        /// Stored by enum name and parsed ignoring case. A name that does not parse throws.
        /// </summary>
        public LockFrequency LockFrequency { get => GetEnum<LockFrequency>(PreferenceXamName.LockFrequency); set => SetEnum(PreferenceXamName.LockFrequency, value); }
        public string Pin { get => GetString(PreferenceXamName.Pin); set => SetString(PreferenceXamName.Pin, value); }
        public int PinFailedAttempts { get => GetInt(PreferenceXamName.PinFailedAttempts); set => SetInt(PreferenceXamName.PinFailedAttempts, value); }
        public bool ShowPerioVoiceText { get => GetBool(PreferenceXamName.ShowPerioVoiceText); set => SetBool(PreferenceXamName.ShowPerioVoiceText, value); }
        public bool UseAltPerioFlow { get => GetBool(PreferenceXamName.UseAltPerioFlow); set => SetBool(PreferenceXamName.UseAltPerioFlow, value); }
        public long ClinicNum { get => GetLong(PreferenceXamName.ClinicNum); set => SetLong(PreferenceXamName.ClinicNum, value); }
        public string DeviceID { get => GetString(PreferenceXamName.DeviceID); set => SetString(PreferenceXamName.DeviceID, value); }
        //The preferences that the eClipboard pages read: the appointment view shown, and the clinician's PIN (its length, how many minutes
        //a PIN entry lasts, and when the current one runs out).
        public long ApptViewNum { get => GetLong(PreferenceXamName.ApptViewNum); set => SetLong(PreferenceXamName.ApptViewNum, value); }
        public int PinLength { get => GetInt(PreferenceXamName.PinLength); set => SetInt(PreferenceXamName.PinLength, value); }
        public int PinExpireyFrequency { get => GetInt(PreferenceXamName.PinExpireyFrequency); set => SetInt(PreferenceXamName.PinExpireyFrequency, value); }
        public DateTime CurUserPINExpirey { get => GetDateTime(PreferenceXamName.CurUserPinExpirey); set => SetDateTime(PreferenceXamName.CurUserPinExpirey, value); }


        #endregion Properties

        #region Preference data type get functions

        private bool GetBool(PreferenceXamName pref)
        {
            ValidatePref(pref, typeof(bool));
            // Only "1" means true. Any other stored text, including an empty string, reads as
            // false.
            return GetOnePrefStr(pref) == "1";
        }

        private int GetInt(PreferenceXamName pref)
        {
            ValidatePref(pref, typeof(int));
            // Throws if the stored text or the default is not a valid integer.
            return int.Parse(GetOnePrefStr(pref));
        }

        private long GetLong(PreferenceXamName pref)
        {
            ValidatePref(pref, typeof(long));
            return long.Parse(GetOnePrefStr(pref));
        }

        private string GetString(PreferenceXamName pref)
        {
            ValidatePref(pref, typeof(string));
            return GetOnePrefStr(pref);
        }

        private DateTime GetDateTime(PreferenceXamName pref)
        {
            ValidatePref(pref, typeof(DateTime));
            return DateTime.FromBinary(long.Parse(GetOnePrefStr(pref)));
        }

        private T GetEnum<T>(PreferenceXamName pref) where T : struct, Enum
        {
            ValidatePref(pref, typeof(T));
            return (T)Enum.Parse(typeof(T), GetOnePrefStr(pref), true);
        }
        #endregion Preference data type get functions

        #region Preference data type set functions

        private void SetBool(PreferenceXamName pref, bool newValue)
        {
            ValidatePref(pref, typeof(bool));
            UpsertPref(pref, newValue ? "1" : "0");
        }

        private void SetInt(PreferenceXamName pref, int newValue)
        {
            ValidatePref(pref, typeof(int));
            UpsertPref(pref, newValue.ToString());
        }

        private void SetLong(PreferenceXamName pref, long newValue)
        {
            ValidatePref(pref, typeof(long));
            UpsertPref(pref, newValue.ToString());
        }

        private void SetString(PreferenceXamName pref, string newValue)
        {
            ValidatePref(pref, typeof(string));
            // Null is stored as an empty string, so it reads back as an empty string rather than
            // null.
            UpsertPref(pref, newValue ?? "");
        }

        private void SetDateTime(PreferenceXamName pref, DateTime newValue)
        {
            ValidatePref(pref, typeof(DateTime));
            UpsertPref(pref, newValue.ToBinary().ToString());
        }

        private void SetEnum(PreferenceXamName pref, Enum newValue)
        {
            // Uses the runtime enum type, which must match the TypeOfPreference in the attribute.
            ValidatePref(pref, newValue.GetType());
            UpsertPref(pref, newValue.ToString());
        }
        #endregion Preference data type set functions


        ///<summary>Locks the cache and upserts into the database as fire and forget.</summary>
        private void UpsertPref(PreferenceXamName pref, string newValue)
        {
            // The cache is updated at once, so reads see the new value before the database write
            // finishes.
            AddOrReplaceCacheItem(pref, newValue);
            // The write is not awaited and its errors are not seen by the setter. A value set just
            // before the app closes may never be saved.
            _lockSql.LockAsync(async () =>
            {
                //we will upsert into the local DB sqlite database as fire and forget, as for now we don't care when things get set.
                List<PreferenceXam> listCurPrefs = await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>().Where(x => x.PreferenceName == pref).ToListAsync();
                var query = listCurPrefs.FirstOrDefault();
                if (query == null)
                { //pref not yet in database
                    await DatabaseAbs.Inst.SQLiteConnection.InsertAsync(
                        new PreferenceXam
                        {
                            PreferenceName = pref,
                            ValueString = newValue
                        }
                     );
                }
                else
                { //pref already in database
                    query.ValueString = newValue;
                    await DatabaseAbs.Inst.SQLiteConnection.UpdateAsync(query);
                }
            }).FireAndForget();
        }

        ///<summary>Reloads the preferences from the device database after a session ends (signed out, or idle too long), so that what the
        ///session left in memory gives way to what is stored. The clinic is the one the caller shows; the device keeps one clinic's
        ///preferences, so all are reloaded.</summary>
        public void RefreshAppSensitivePrefs(long clinicNum=0)
        {
            FillPreferenceCache().FireAndForget();
        }

        public async Task FillPreferenceCache()
        {
            // Values from the database replace what is in the cache, so this should not run while
            // writes are still pending.
            List<PreferenceXam> listPrefXams = await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>().ToListAsync();
            FillCache(listPrefXams.Select(x => Tuple.Create(x.PreferenceName, x.ValueString)).ToList());
        }

        ///<summary>Locks the cache and returns.  Database operation is async without any ready made lock.</summary>
        public Task ClearAll()
        {
            ClearCache();
            // The cache is cleared at once, but the table delete is returned to the caller to
            // await.
            return DatabaseAbs.Inst.SQLiteConnection.DeleteAllAsync<PreferenceXam>();
        }

        public async Task ClearTelbeTixUserPrefs()
        {
            List<PreferenceXamName> listPrefsToRemove = new List<PreferenceXamName>();
            //loop through the pref names and select only the TelbeTixUsers
            foreach (PreferenceXamName prefCur in Enum.GetValues(typeof(PreferenceXamName)).Cast<PreferenceXamName>())
            {
                // Reads the attribute declared on the enum member. Members without one are
                // skipped.
                PreferenceXamInfoAttribute pref = (PreferenceXamInfoAttribute)prefCur
                    .GetType()
                    .GetField(prefCur.ToString())
                    .GetCustomAttribute(typeof(PreferenceXamInfoAttribute));

                if (pref != null && pref.IsODMobileUserPref)
                {
                    listPrefsToRemove.Add(prefCur);
                }
            }
            // Returns early so no empty query is run against the database.
            if (listPrefsToRemove.IsNullOrEmpty())
            {
                return;
            }

            //query db for this list
            List<PreferenceXam> listRows = await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>().Where(x => listPrefsToRemove.Contains(x.PreferenceName)).ToListAsync();
            
            //delete all entries found in database
            foreach (PreferenceXam row in listRows)
            {
                // Rows are deleted one at a time.
                await DatabaseAbs.Inst.SQLiteConnection.DeleteAsync(row);
            }
            //no need to delete from cache, because cache will get cleared next
            await FillPreferenceCache();
        }

        /// <summary>Pulls in PreferenceXamInfoAttribute and makes sure that this pref is allowed to be used as well as that you are getting or setting the value as the correct data type.</summary>
        private void ValidatePref(PreferenceXamName pref, Type type)
        {
            // Throws when the enum member has no attribute, so every pref must declare one.
            var attrib = (PreferenceXamInfoAttribute)pref
          .GetType()
          .GetField(pref.ToString())
          .GetCustomAttribute(typeof(PreferenceXamInfoAttribute));

            if (attrib == null)
                throw new ApplicationException($"PreferenceXamName: {pref.ToString()} does not have a PreferenceXamInfoAttribute.");

            if (attrib.TypeOfPreference != type)
                throw new ApplicationException($"PreferenceXamName: {pref.ToString()} was passed in to Get or Set ({type.Name}) but the attribute says this preference is a {attrib.TypeOfPreference.Name}.");

            // Unit tests skip the app target check.
            if (!attrib.ListAppTargets.Contains(PersistentProperties.AppCur) && !Injection.IsUnitTesting)
                throw new ApplicationException($"Accessing pref: {pref.ToString()} from {PersistentProperties.AppCur.ToString()}.");
        }

        #region Low Level getters for the backing cache and database

        private string GetOnePrefStr(PreferenceXamName pref)
        {
            lock (_lockDictValues)
            {
                // Only the dictionary read is locked. The fallback below reads attribute metadata
                // and needs no lock.
                if (_dictValues.TryGetValue(pref, out string valStr))
                {
                    return valStr;
                }
            }
            //if it is not in the cache, we will return the default coded value for that pref.
            var attrib = (PreferenceXamInfoAttribute)pref
        .GetType()
        .GetField(pref.ToString())
        .GetCustomAttribute(typeof(PreferenceXamInfoAttribute));

            // Prefs that were never set read as the coded default, and nothing is written.
            return attrib.DefaultStrValue;
        }

        #endregion Low Level getters for the backing cache and database
    }
}
