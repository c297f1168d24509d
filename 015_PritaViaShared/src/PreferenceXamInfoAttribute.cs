using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared
{
	///<summary>Used to create tooltips for various database preferences, and determines preferences that are OD Mobile user preferences.</summary>
	public class PreferenceXamInfoAttribute : Attribute {
		///<summary>The type of object the ´ª´ª value is stored as. </summary>
		public Type TypeOfPreference { get; private set; }
		/// <summary>The default string value of this Preference, which will get set initially when the program first starts up</summary>
		public string DefaultStrValue { get; private set; } = "";
		/// <summary>The app targets that this Preference applies to</summary>
		public List<AlvoNorTarget> ListAppTargets { get; private set; }
		/// <summary>True if this Preference represents a user preference portrayed in OD Mobile. If true, the ´ª´ª array should contain ´ª´ª.</summary>
		public bool IsODMobileUserPref { get; private set; }
		/// <summary>
		/// Runs when the attribute is read by reflection, so a bad declaration throws then, not at
		/// compile time.
		/// </summary>
		public PreferenceXamInfoAttribute(Type typeOfValueString, string defaultStrValue, bool isODMobileUserPref, params AlvoNorTarget[] appTargets) {
			TypeOfPreference=typeOfValueString;
			DefaultStrValue=defaultStrValue;
			// Every preference must target at least one app; null or empty throws.
			if(appTargets.IsNullOrEmpty()) {
				throw new ApplicationException("No app targets set for PreferenceXamInfoAttribute");
			}
			// A mobile user preference must list MOBILE_ANDROID among its targets.
			if(isODMobileUserPref && !appTargets.Contains(AlvoNorTarget.MOBILE_ANDROID)) {
				//Must be specified in the function parameters.
				throw new ApplicationException("IsODMobileUserPref is set to true, but ListAppTargets does not contain "+nameof(AlvoNorTarget.MOBILE_ANDROID)+".");
			}
			IsODMobileUserPref=isODMobileUserPref;
			// Copied into a new list, so later changes to the passed array do not affect it.
			ListAppTargets=appTargets.ToList();
		}
	}
}
