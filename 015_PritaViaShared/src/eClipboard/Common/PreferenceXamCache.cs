using System;
using PritaVia.Base;
using System.Threading.Tasks;
using System.Reflection;
using System.Collections.Generic;
using PritaVia.Shared.eClipboard.Staff;
using System.Linq;
using CodeBase;

namespace PritaVia.Shared.eClipboard.Common
{
	/// <summary>
	/// Preferences are read from the in-memory cache and written to both the cache and the SQLite
	/// table. The one instance stands under both names: the pages that name PritaVia.Shared.PreferenceXamCache read what this one wrote.
	/// </summary>
	public class PreferenceXamCache:Shared.PreferenceXamCache
	{
		public static new PreferenceXamCache Inst { get => (PreferenceXamCache)Shared.PreferenceXamCache.Inst; set => Shared.PreferenceXamCache.Inst=value; }

		///<summary>Used by mobile only.</summary>
		public String CurUserName {
			get { return GetString(PreferenceXamName.CurUserName); }
			set { SetString(PreferenceXamName.CurUserName,value); }
		}
		///<summary>Used by mobile only.</summary>
		public Int64 CurUserNum {
			get { return GetLong(PreferenceXamName.CurUserNum); }
			set { SetLong(PreferenceXamName.CurUserNum,value); }
		}
		/// <summary>The datetime of the last valid signal that was imported.
		/// This preference is used client-side to determine if any new signals have been inserted in the database.</summary>
		public DateTime DateTimeLastSmsSignal {
			get { return GetDateTime(PreferenceXamName.DateTimeLastSmsSignal); }
			set { SetDateTime(PreferenceXamName.DateTimeLastSmsSignal,value); }
		}
		public Boolean DoFilterAutomatedMessages {
			get { return GetBool(PreferenceXamName.DoFilterAutomatedMessages); }
			set { SetBool(PreferenceXamName.DoFilterAutomatedMessages,value); }
		}
		public Boolean DoVibrateOnNewMessage {
			get { return GetBool(PreferenceXamName.DoVibrateOnNewMessage); }
			set { SetBool(PreferenceXamName.DoVibrateOnNewMessage,value); }
		}
		
	
		/// <summary>Indicates whether the user has enabled Biometrics Authentication using the eClipboard Mobile App.</summary>
		public Boolean IsBioAuthEnabled {
			get { return GetBool(PreferenceXamName.IsBioAuthEnabled); }
			set { SetBool(PreferenceXamName.IsBioAuthEnabled,value); }
		}
		/// <summary>Indicates whether the user has enabled PIN-Code Authentication using the eClipboard Mobile App.</summary>
		public Boolean IsPinEnabled {
			get { return GetBool(PreferenceXamName.IsPinEnabled); }
			set { SetBool(PreferenceXamName.IsPinEnabled,value); }
		}
		/// <summary>Enumeration value indicating the frequency necessary to lock product cart sessions using the eClipboard Mobile App.</summary>
		public LockFrequency LockFrequency {
			get { return GetEnum<LockFrequency>(PreferenceXamName.LockFrequency); }
			set { SetEnum(PreferenceXamName.LockFrequency,value); }
		}
		/// <summary>A plain text value of the 4-digit PIN to use with PIN-code Authentication through the eClipboard Mobile App.</summary>
		public String Pin {
			get { return GetString(PreferenceXamName.Pin); }
			set { SetString(PreferenceXamName.Pin,value); }
		}
		/// <summary>The last known number of failed attempts to use PIN-code Authentication against the database using the eClipboard Mobile App.</summary>
		public Int32 PinFailedAttempts {
			get { return GetInt(PreferenceXamName.PinFailedAttempts); }
			set { SetInt(PreferenceXamName.PinFailedAttempts,value); }
		}
		///<summary>When the signed-in user's PIN has to be entered again.</summary>
		public DateTime CurUserPINExpirey {
			get { return GetDateTime(PreferenceXamName.CurUserPinExpirey); }
			set { SetDateTime(PreferenceXamName.CurUserPinExpirey,value); }
		}
		///<summary>Minutes that a correct PIN keeps the user signed in; 0 keeps them signed in until they log out.</summary>
		public Int32 PinExpireyFrequency {
			get { return GetInt(PreferenceXamName.PinExpireyFrequency); }
			set { SetInt(PreferenceXamName.PinExpireyFrequency,value); }
		}
		///<summary>The number of digits of the PIN that the sign-in popup asks for.</summary>
		public Int32 PinLength {
			get { return GetInt(PreferenceXamName.PinLength); }
			set { SetInt(PreferenceXamName.PinLength,value); }
		}
		public Boolean ShowPerioVoiceText {
			get { return GetBool(PreferenceXamName.ShowPerioVoiceText); }
			set { SetBool(PreferenceXamName.ShowPerioVoiceText,value); }
		}
		public Boolean UseAltPerioFlow {
			get { return GetBool(PreferenceXamName.UseAltPerioFlow); }
			set { SetBool(PreferenceXamName.UseAltPerioFlow,value); }
		}
		public Int64 ClinicNum {
			get { return GetLong(PreferenceXamName.ClinicNum); }
			set { SetLong(PreferenceXamName.ClinicNum,value); }
		}

		public Int64 ApptViewNum { 
			get{ return GetLong(PreferenceXamName.ApptViewNum); } 
			set { SetLong(PreferenceXamName.ApptViewNum,value); }
		}

		public String DeviceID {
			get {
				// Debug builds always report a fixed ID and never read or store the real one.
				if(ODBuild.IsDebug()) {
					return "DEBUG_ID";
				}
				String deviceID=GetString(PreferenceXamName.DeviceID);
				if(!deviceID.IsNullOrEmpty()) { //Device ID already set, return it.
					return deviceID;
				}
				//The device ID preference is empty.
				//Set the device ID to the hashed unique identifier of this device.
				DeviceID=Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier();
				// Reads back through GetString so the stored value, with null saved as blank, is
				// what gets returned.
				return GetString(PreferenceXamName.DeviceID);
			}
			set {
				SetString(PreferenceXamName.DeviceID,value);
			}
		}

		#region private get prefs methods
		Boolean GetBool(PreferenceXamName pref) {
			ValidatePref(pref,typeof(Boolean));
			// A missing value reads as false; only the stored string "1" is true.
			return GetOnePrefStr(pref)=="1"; //could be a null string or 0 or 1. So 1 == true, all else are false;
		}

		Int32 GetInt(PreferenceXamName pref) {
			ValidatePref(pref,typeof(Int32));
			// Throws if neither the stored value nor the attribute default parses as an Int32.
			return Int32.Parse(GetOnePrefStr(pref));
		}

		Int64 GetLong(PreferenceXamName pref) {
			ValidatePref(pref,typeof(Int64));
			return Int64.Parse(GetOnePrefStr(pref));
		}

		String GetString(PreferenceXamName pref) {
			ValidatePref(pref,typeof(String));
			return GetOnePrefStr(pref);
		}

		DateTime GetDateTime(PreferenceXamName pref) {
			ValidatePref(pref,typeof(DateTime));
			// Stored as DateTime.ToBinary so the Kind survives the round trip.
			return DateTime.FromBinary(Int64.Parse(GetOnePrefStr(pref)));
		}

		T GetEnum<T>(PreferenceXamName pref) where T:struct,Enum {
			ValidatePref(pref,typeof(T));
			// Parsing ignores case, so "daily" and "Daily" read as the same member.
			return (T)Enum.Parse(typeof(T),GetOnePrefStr(pref),true);
		}
		#endregion

		#region private set prefs methods
		void SetBool(PreferenceXamName pref,Boolean newValue) {
			ValidatePref(pref,typeof(Boolean));
			UpsertPref(pref,(newValue?"1":"0"));
		}

		void SetInt(PreferenceXamName pref,Int32 newValue) {
			ValidatePref(pref,typeof(Int32));
			UpsertPref(pref,newValue.ToString());
		}

		void SetLong(PreferenceXamName pref,Int64 newValue) {
			ValidatePref(pref,typeof(Int64));
			UpsertPref(pref,newValue.ToString());
		}

		void SetString(PreferenceXamName pref,String newValue) {
			ValidatePref(pref,typeof(String));
			UpsertPref(pref,newValue??"");//puts a blank if you pass in null
		}

		void SetDateTime(PreferenceXamName pref,DateTime newValue) {
			ValidatePref(pref,typeof(DateTime));
			UpsertPref(pref,newValue.ToBinary().ToString());
		}

		void SetEnum(PreferenceXamName pref,Enum newValue) {
			// Checks against the runtime type of the value, so the enum type must match the
			// attribute's type exactly.
			ValidatePref(pref,newValue.GetType());
			UpsertPref(pref,newValue.ToString());
		}
		#endregion

		void UpsertPref(PreferenceXamName pref,String newValue) {
			// The cache is updated at once, so reads see the new value before the database write
			// finishes.
			AddOrReplaceCacheItem(pref,newValue);
			// The write runs in the background under a single-slot lock, so writes run one at a
			// time and a failure does not reach the caller.
			TaskEx.FireAndForget(_lockSql.LockAsync(async () => {
				var dbPref = (await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>()
					.Where(x => x.PreferenceName==pref)
					.ToListAsync()).FirstOrDefault();
				// No stored row yet means first write for this pref, so insert instead of update.
				if(dbPref==null) {
					await DatabaseAbs.Inst.SQLiteConnection.InsertAsync(new PreferenceXam {
						PreferenceName = pref,
						ValueString = newValue
					});
				}
				else {
					dbPref.ValueString=newValue;
					await DatabaseAbs.Inst.SQLiteConnection.UpdateAsync(dbPref);
				}
			}));	
		}

		/// <summary>
		/// One slot means at most one preference write touches the table at a time.
		/// </summary>
		readonly AsyncLock _lockSql=new AsyncLock(1,1);
		public async Task FillPreferenceCache() {
			var dbPrefs=await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>().ToListAsync();
			FillCache(dbPrefs.Select(x => Tuple.Create(x.PreferenceName,x.ValueString)).ToList());
		}

		///<summary>Reloads the preferences from the device database after a session ends, so that what the session left in memory gives way
		///to what is stored. The device keeps one clinic's preferences, so all are reloaded.</summary>
		public void RefreshAppSensitivePrefs(long clinicNum=0) {
			FillPreferenceCache().FireAndForget();
		}

		public Task ClearAll() {
			ClearCache();
			// The cache is cleared before the table delete completes, so reads fall back to
			// defaults immediately.
			return DatabaseAbs.Inst.SQLiteConnection.DeleteAllAsync<PreferenceXam>();
		}

		///<summary>Delete all prefs whose PreferenceXamInfoAttribute marks them as ODMobile user prefs.</summary>
		public async Task ClearODMobileUserPrefs() {
			var listPrefsToRemove=new List<PreferenceXamName>();
			foreach(var item in Enum.GetValues(typeof(PreferenceXamName)).Cast<PreferenceXamName>()) {
				PreferenceXamInfoAttribute att=item.GetType().GetField(item.ToString()).GetCustomAttribute<PreferenceXamInfoAttribute>();
				if(att!=null && att.IsODMobileUserPref) {
					listPrefsToRemove.Add(item);
				}
			}
			// Avoids a query when no pref carries the IsODMobileUserPref flag.
			if(listPrefsToRemove.IsNullOrEmpty()) {
				return;//no prefs to delete
			}
			var prefsToDelete=await DatabaseAbs.Inst.SQLiteConnection.Table<PreferenceXam>()
				.Where(x => listPrefsToRemove.Contains(x.PreferenceName))
				.ToListAsync();
			foreach(var pref in prefsToDelete) {
				await DatabaseAbs.Inst.SQLiteConnection.DeleteAsync(pref);
			}
			// Reloading rebuilds the cache from what remains in the table.
			await FillPreferenceCache();
		}

		void ValidatePref(PreferenceXamName pref,Type type) {
			FieldInfo fi=pref.GetType().GetField(pref.ToString());
			PreferenceXamInfoAttribute att=fi.GetCustomAttribute<PreferenceXamInfoAttribute>();
			if(att==null) {
				throw new ApplicationException("PreferenceXamName: " + pref.ToString() + " does not have a PreferenceXamInfoAttribute.");
			}
			if(att.TypeOfPreference!=type) {
				throw new ApplicationException("PreferenceXamName: " + pref.ToString() + " was passed in to Get or Set (" + type.Name
					+ ") but the attribute says this preference is a " + att.TypeOfPreference.Name + ".");
			}
			// A pref used by an app not in its target list throws, except under unit tests.
			if(!att.ListAppTargets.Contains(PersistentProperties.AppCur) && !Injection.IsUnitTesting) {
				throw new ApplicationException("Accessing pref: " + pref.ToString() + " from " + PersistentProperties.AppCur.ToString() + ".");
			}
		}

		/// <summary>
		/// An unset pref returns its attribute default, so every pref needs a
		/// PreferenceXamInfoAttribute.
		/// </summary>
		String GetOnePrefStr(PreferenceXamName pref) {    //this isn't DB call.
			lock(_lockDictValues) {
				if(_dictValues.TryGetValue(pref,out String retVal)) {
					return retVal;
				}
			}
			//Upsert of prefs ensures that this will always work.
			PreferenceXamInfoAttribute att=pref.GetType().GetField(pref.ToString()).GetCustomAttribute<PreferenceXamInfoAttribute>();
			return att.DefaultStrValue;
		}
	}
}
