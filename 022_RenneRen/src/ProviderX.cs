using Newtonsoft.Json;

namespace RenneRen {
	public class ProviderX : XamModel {
		///<summary>Primary key.</summary>
		public long ProvNum { get; set; }
		///<summary>First name.</summary>
		public string FName { get; set; }
		///<summary>Last name.</summary>
		public string LName { get; set; }
		///<summary>Abbreviation.</summary>
		public string Abbreviation { get; set; }
		///<summary>ARGB. For making appointments, etc, easy to identify the provider by color.</summary>
		public int ProvColor { get; set; }
		///<summary>True if hidden.</summary>
		public bool IsHidden { get; set; }
		///<summary>Preferred or nickname.</summary>
		public string PreferredName { get; set; }
		///<summary>Is this provider an erx clinician</summary>
		public bool IsErxClinician { get; set; }
		///<summary>Not stored in database.</summary>
		public ProviderDashboardDataX DashboardData { get; set; }


		///<summary>Display name. Not stored in database. Calculated from FName, LName, and Abbreviation</summary>
		[JsonIgnore]
		public string DisplayName {
			// Joins FName and LName with one space only when both are non-empty. Abbreviation is
			// used only when both are empty, and it may itself be null. For example, "Ann" and
			// "Lee" give "Ann Lee", and an empty FName with "Lee" gives "Lee".
			get {
				string retVal = FName;
				if(!string.IsNullOrEmpty(LName)) {
					if(!string.IsNullOrEmpty(retVal)) {
						retVal += " ";
					}
					retVal += LName;
				}
				if(string.IsNullOrEmpty(retVal)) {
					retVal = Abbreviation;
				}
				return retVal;
			}
		}
	}
}
