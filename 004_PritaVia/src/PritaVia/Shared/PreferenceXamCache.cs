/*
 * Keeps app preferences in memory, keyed by PreferenceXamName, and stores them as PreferenceXam
 * rows in SQLite. The typed wrappers first check the preference's PreferenceXamInfoAttribute.
 * Reads then come from the in-memory dictionary, or from the attribute's default string when no
 * value is cached. Writes update memory at once and start a database upsert in the background
 * through _lockSql. FillPreferenceCache loads every row into memory, and ClearAll empties both the
 * memory and the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared {
	public class PreferenceXamCache:Cache<PreferenceXamName,string> {
		/// <summary>
		/// Shared instance that the app uses; the setter lets it be replaced.
		/// </summary>
		public static PreferenceXamCache Inst { get; set; } = new PreferenceXamCache();

		/// <summary>
		/// Every background upsert that UpsertPref starts runs its SQLite work inside this lock.
		/// </summary>
		private AsyncLock _lockSql= new AsyncLock(1,1);

		#region Preference Wrappers      
		public long ClinicNum {
			get { return GetLong(PreferenceXamName.ClinicNum); }
			set { SetLong(PreferenceXamName.ClinicNum,value); }
		}
		public string DeviceID {
			get { return GetString(PreferenceXamName.DeviceID); }
			set { SetString(PreferenceXamName.DeviceID,value); }
		}

		#region Helper Methods

		private long GetLong(PreferenceXamName pref) {
			ValidatePref(pref,typeof(Int64));
			// Int64.Parse throws if the cached value or the default string is not a whole number,
			// for example "" or "abc".
			return Int64.Parse(GetOnePrefStr(pref));
		}

		private string GetString(PreferenceXamName pref) {
			ValidatePref(pref,typeof(string));
			return GetOnePrefStr(pref);
		}

		private void SetLong(PreferenceXamName pref,long newValue) {
			ValidatePref(pref,typeof(Int64));
			UpsertPref(pref,newValue.ToString());
		}

		private void SetString(PreferenceXamName pref,string newValue) {
			ValidatePref(pref,typeof(string));
			// Null is stored as "", so a string preference never holds null in the cache or in the
			// table.
			UpsertPref(pref,newValue??"");
		}

		private void UpsertPref(PreferenceXamName pref,string newValue) {
			// The cache changes first, so a read made right after a set sees the new value even
			// before the database write finishes.
			AddOrReplaceCacheItem(pref,newValue);
			// The setter returns without waiting for the write to finish.
			TaskEx.FireAndForget(_lockSql.LockAsync(async () => {
				//Don't await the database write, let it happen in the background.
				List<PreferenceXam> listPrefs=await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>().Where(x => x.PreferenceName==pref).ToListAsync();
				// Only the first matching row is updated; when no row exists, a new one is
				// inserted.
				PreferenceXam firstPref = listPrefs.FirstOrDefault();
				if(firstPref==null) {
					await DatabaseAbs.Inst.SQLiteConnection.InsertAsync(new PreferenceXam() {
						PreferenceName=pref,
						ValueString=newValue
					});
				}
				else {
					firstPref.ValueString=newValue;
					await DatabaseAbs.Inst.SQLiteConnection.UpdateAsync(firstPref);
				}
			}));
		}
		#endregion

		#endregion

		/// <summary>Fills the entire preference cache from the database.</summary>
		public async Task FillPreferenceCache() {
			List<PreferenceXam> prefListDb = await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>().ToListAsync();
			// Each row turns into a (name, value) pair for the cache.
			FillCache(prefListDb.Select(x => Tuple.Create(x.PreferenceName,x.ValueString)).ToList());
		}

		public Task ClearAll() {
			ClearCache();
			// The cache clears at once; the returned task finishes when the table rows are
			// deleted.
			return DatabaseAbs.Inst.SQLiteConnection.DeleteAllAsync<PreferenceXam>();
		}

		/// <summary>
		/// Throws ApplicationException in three cases: the enum member has no attribute, the
		/// requested type differs from the attribute's type (GetLong on a string pref), or the
		/// current app is not among the attribute's targets. The target check is skipped while unit
		/// testing.
		/// </summary>
		private void ValidatePref(PreferenceXamName pref,Type type) {
			//See if the requested preference has a corresponding PreferenceXamInfoAttribute
			PreferenceXamInfoAttribute attrib = pref.GetType().GetField(pref.ToString()).GetCustomAttribute<PreferenceXamInfoAttribute>();
			if(attrib==null) {
				throw new ApplicationException("PreferenceXamName: "+pref.ToString()+" does not have a PreferenceXamInfoAttribute.");
			}
			if(attrib.TypeOfPreference!=type) {
				throw new ApplicationException("PreferenceXamName: "+pref.ToString()+" was passed in to Get or Set ("+type.Name+") but the attribute says this preference is a "
					+attrib.TypeOfPreference.Name+".");
			}
			//Validate the AppCur
			if(!attrib.ListAppTargets.Contains(PersistentProperties.AppCur) && !Injection.IsUnitTesting) {
				throw new ApplicationException("Accessing pref: "+pref.ToString()+" from "+PersistentProperties.AppCur.ToString()+".");
			}
		}

		private string GetOnePrefStr(PreferenceXamName pref) {
			lock(_lockDictValues) {
				if(_dictValues.TryGetValue(pref,out string currentValue)) {
					return currentValue;
				}
			}
			//Return default because we couldn't find the pref passed in
			PreferenceXamInfoAttribute attrib=pref.GetType().GetField(pref.ToString()).GetCustomAttribute<PreferenceXamInfoAttribute>();
			return attrib.DefaultStrValue;
		}

	}
}
