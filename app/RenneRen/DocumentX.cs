namespace RenneRen {
	///<summary>A document of a patient (image or file): its category (FK to definition.DefNum) and file name, and where the app keeps it.</summary>
	public class DocumentX : XamModel {
		public long DocNum { get; set; }
		public long DocCategory { get; set; }
		public string Description { get; set; }
		public string FileName { get; set; }
		///<summary>Where the file is saved on the device.</summary>
		public string AppFilePath { get; set; }
	}

	///<summary>A sheet definition; exam sheets can be filled on the device only when it has a mobile layout.</summary>
	public class SheetDefX : XamModel {
		public long SheetDefNum { get; set; }
		public string Description { get; set; }
		public bool HasMobileLayout { get; set; }
	}

	///<summary>An appointment view: a named set of operatories and providers for a clinic.</summary>
	public class ApptViewX : XamModel {
		public long ApptViewNum { get; set; }
		public long ClinicNum { get; set; }
		public string Description { get; set; }
		public int ItemOrder { get; set; }
	}

	///<summary>An operatory or provider shown by an appointment view.</summary>
	public class ApptViewItemX : XamModel {
		public long ApptViewItemNum { get; set; }
		public long ApptViewNum { get; set; }
		public long OpNum { get; set; }
		public long ProvNum { get; set; }
	}

	///<summary>The page of the device that an action is offered on; None filters nothing. A page's XamPage index is its MADPageX value
	///(MobileAppDevice casts the index to this enum, the actions flyout parses it back): the pages give 9 for the patient overview and 42 for
	///the patient's actions popup (which another copy marks CloseDialog). No file gives the indexes of the payment, file list and plan editing
	///pages: they take 18, before the payment entry (19) and manage (20) pages, and 43 and 44, after the last index given.</summary>
	public enum MADPageX {
		None=0,
		Overview=9,
		PatientPayment=18,
		CloseDialog=42,
		Files=43,
		TreatPlanModuleEditPlan=44,
	}

	public class SecurityLogX : XamModel {
		///<summary>The permission that a security log entry is made under.</summary>
		public enum PermissionXs {
			LogOff,
			ODMobileLogoff,
		}
	}

	///<summary>What the server returns to open eRx for a patient.</summary>
	public class NewCropNavigationX : XamModel {
	}
}
