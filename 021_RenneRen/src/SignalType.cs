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
	ApptViewItem,
	//Kinds that only the pages of the other generations use.
	///<summary>12</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Patient,
	///<summary>13</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	CurPatient,
	///<summary>14</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Message,
	///<summary>15</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	SmsMessage,
	///<summary>16</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Mobile,
	///<summary>17</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Invalid,
	///<summary>18</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	None,
	///<summary>19. Only a flag for the device being up to date: never asked for.</summary>
	[SignalTypeAttribute]
	GetMobileUpdate,
	//The names that the pages of the other generations use for the kinds above: the same values.
	[SignalTypeAttribute(IsValidForODM=true)]
	Pharmacy=Pharamacy,
	[SignalTypeAttribute(IsValidForODM=true)]
	Pharmacies=Pharamacy,
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptType=AppointmentType,
	[SignalTypeAttribute(IsValidForODM=true)]
	Apptview=ApptView,
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptviewItem=ApptViewItem,
	[SignalTypeAttribute(IsValidForODM=true)]
	Clinics=Clinic,
	[SignalTypeAttribute(IsValidForEclipboard=true,IsValidForODM=true)]
	Defs=Def,
	[SignalTypeAttribute(IsValidForODM=true)]
	Operatories=Operatory,
	[SignalTypeAttribute(IsValidForEclipboard=true,IsValidForODM=true)]
	Providers=Provider,
	[SignalTypeAttribute(IsValidForODM=true)]
	ClinicFull=Clinic,
	[SignalTypeAttribute(IsValidForEclipboard=true,IsValidForODM=true)]
	DefFull=Def,
	[SignalTypeAttribute(IsValidForODM=true)]
	PharmacyFull=Pharamacy,
	[SignalTypeAttribute(IsValidForEclipboard=true,IsValidForODM=true)]
	ProviderFull=Provider,
	[SignalTypeAttribute(IsValidForODM=true)]
	OperatoryFull=Operatory,
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptTypeFull=AppointmentType,
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptViewFull=ApptView,
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptViewItemFull=ApptViewItem
}








}
