using PritaVia.Base;
using RenneRen;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared
{
	/// <summary>
	/// Used to store both user and miscellaneous values in the local db.
	/// Combination of preferences and usertelbetixpref table in TelbeTixDb.
	/// </summary>
	[Table("PreferenceXam")]
	public class PreferenceXam
	{
		/// <summary>
		/// Assigned by SQLite on insert.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public long PreferenceXamNum { get; set; }
		/// <summary>
		/// Unique, so each preference name can have at most one row per database file.
		/// </summary>
		[Unique]
		public PreferenceXamName PreferenceName { get; set; }
		/// <summary>
		/// Held as text; the attribute's TypeOfPreference says what type it should be read as.
		/// </summary>
		public string ValueString { get; set; }
	}

	/// <summary>
	/// Annotations applied to the PreferenceXamName enum that provides additional information on how the pref should be used,
	/// or who can access the given preference.
	/// </summary>
	public class PreferenceXamInfoAttribute : Attribute
	{
		/// <summary>
		/// The type that should be used for the ValueString
		/// </summary>
		public Type TypeOfPreference { get; private set; } = null;
		/// <summary>
		/// The value as a raw string to use when initializing the pref.
		/// </summary>
		public string DefaultStrValue { get; private set; } = "";
		/// <summary>
		/// A list of database files the preference will be inserted into.
		/// </summary>
		public List<AlvoNorTarget> ListAppTargets { get; private set; } = null;
		/// <summary>
		/// Indicates that the pref is intended to appear on the TelbeTix Settings screen.
		/// </summary>
		public bool IsTelbeTixUserPref { get; private set; } = false;

		/// <summary>
		/// Throws ApplicationException when no app targets are given, so every preference is placed
		/// in at least one database file.
		/// </summary>
		public PreferenceXamInfoAttribute(Type typeOfValueString, string defaultStrValue, bool isTelbeTixUserPref, params AlvoNorTarget[] appTargets) : base()
		{
			TypeOfPreference = typeOfValueString;
			DefaultStrValue = defaultStrValue;
			if(appTargets.IsNullOrEmpty()) {
				throw new ApplicationException($"No app targets set for {nameof(PreferenceXamInfoAttribute)}");
			}
			// A preference marked as an TelbeTix user preference must also target TelbeTix, or it
			// would never be inserted where that settings screen reads it.
			if(isTelbeTixUserPref && !appTargets.Contains(AlvoNorTarget.TelbeTix)) {
				throw new ApplicationException($"{nameof(IsTelbeTixUserPref)} is set to true, but {nameof(ListAppTargets)} does not contain {nameof(AlvoNorTarget.TelbeTix)}.");
			}
			IsTelbeTixUserPref = isTelbeTixUserPref;
			// Stored only after both checks pass, so a failed check sets neither this nor
			// IsTelbeTixUserPref.
			ListAppTargets = appTargets.ToList();
		}
	}
}
