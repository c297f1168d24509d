namespace RenneRen {
/// <summary>
/// Each member's attribute marks which consumers accept that signal kind. Only Def and Provider are
/// valid for Eclipboard; every member is valid for ODM.
/// </summary>
public enum SignalType {
	///<summary>0</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Clinic,
	///<summary>1</summary>
	[SignalTypeAttribute(IsValidForEclipboard=true,IsValidForODM=true)]
	Def,
	///<summary>2</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Operatory,
	///<summary>3</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Pharamacy,
	///<summary>4</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Pref,
	///<summary>5</summary>
	[SignalTypeAttribute(IsValidForEclipboard=true,IsValidForODM=true)]
	Provider,
	///<summary>6</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Sms,
	///<summary>7</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Unsupported,
	///<summary>8</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	AppointmentType,
	///<summary>9</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Appointment,
	///<summary>10</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptView,
	///<summary>11</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptViewItem
}








}
