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
	//The names that the pages of the other generations use; each a kind of its own, since the list of all kinds is asked for.
	///<summary>12</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Pharmacy,
	///<summary>13</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Pharmacies,
	///<summary>14</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptType,
	///<summary>15</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Apptview,
	///<summary>16</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptviewItem,
	///<summary>17</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Clinics,
	///<summary>18</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Defs,
	///<summary>19</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Operatories,
	///<summary>20</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Providers,
	///<summary>21</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Patient,
	///<summary>22</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	CurPatient,
	///<summary>23</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Message,
	///<summary>24</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	SmsMessage,
	///<summary>25</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Mobile,
	///<summary>26</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ClinicFull,
	///<summary>27</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	DefFull,
	///<summary>28</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	PharmacyFull,
	///<summary>29</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ProviderFull,
	///<summary>30</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	OperatoryFull,
	///<summary>31</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptTypeFull,
	///<summary>32</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptViewFull,
	///<summary>33</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	ApptViewItemFull,
	///<summary>34</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	Invalid,
	///<summary>35</summary>
	[SignalTypeAttribute(IsValidForODM=true)]
	None,
	///<summary>36. Only a flag for the device being up to date: never asked for.</summary>
	[SignalTypeAttribute]
	GetMobileUpdate
}








}
