using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;
namespace RenneRen {
	#region XamModelRequestHQ
	///<summary>This class is designed to be passed to the HQ-only endpoint. It has some fields built in that will identify the calling client against the HQ.
	///Currently we only need the Version for the email and associated IP Address. IP Address must ALWAYS be populated client side.</summary>
	public class XamModelRequestHQ {
		/// <summary>
		/// The server cannot fill this in from the payload, so every client has to set it before
		/// sending.
		/// </summary>
		public string IPAddress;
	}
	#endregion XamModelRequestHQ
	#region XamModelResultHQ
	///<summary>This class is designed to be returned from XamModelRequestHQ on the server. It will give us versioning abilities to set up login procedures without wrecking previous versions.</summary>
	public class XamModelResultHQ {
		/// <summary>
		/// Every HQ result carries these fields, so callers can check IsValid and show ErrorText
		/// the same way for all result types.
		/// </summary>
		public bool IsValid;
		public String ErrorText;
		public String ErrorTextVerbose;
	}
	#endregion XamModelResultHQ
	#region AccountPaymentDataX
	/// <summary>
	/// Everything the payment screen needs in one response. IsPaymentAllowed controls whether a new
	/// payment may be made from the app.
	/// </summary>
	public class AccountPaymentDataX:XamModel {
		public bool IsPaymentAllowed {
			get;
			set;
		}
		public List<XChargeCreditCardX> ListCreditCardXs {
			get;
			set;
		}
		public List<PaymentX> ListPaymentXs {
			get;
			set;
		}
		public List<PaySplitX> ListPaySplitXs {
			get;
			set;
		}
		public List<StatementX> ListStatementXs {
			get;
			set;
		}
		public bool IsPayConnectDisabled { get; set; }
	}
	#endregion
	#region AllergyX
	///<summary>Holds attributes of AllergyDef that are relevant to apps.</summary>
	public class AllergyX:XamModel {
		///<summary>Primary key.</summary>
		public long AllergyNum {
			get;
			set;
		}
		///<summary>Only used to show to the user when it is an AlternateCode. Large enough to hold a list of reactions, like from snomed. Storing the Snomed reaction in AllergyDef.Description so we don't have to use a varchar(max) in the database.</summary>
		public string Reaction {
			get;
			set;
		}
		///<summary>Defaults to true. Not user editable. Indicates whether this allergy is active or inactive.</summary>
		public bool IsActive {
			get;
			set;
		}
		///<summary>A hidden column based on AllergyDef.Description. Small text description of the allergy. E.g. Penicillin</summary>
		public string AllergyDefDescription {
			get;
			set;
		}
	}
	#endregion
	#region AppointmentTypeX
	/// <summary>
	/// Pattern is carried here so that changing an appointment's type can copy it onto the
	/// appointment.
	/// </summary>
	public class AppointmentTypeX:XamModel {
		public long AppointmentTypeNum {
			get;
			set;
		}
		public string AppointmentTypeName {
			get;
			set;
		}
		/// <summary>
		/// Color is stored as a packed int, the same as the other color fields in these models.
		/// </summary>
		public int AppointmentTypeColor {
			get;
			set;
		}
		public int ItemOrder {
			get;
			set;
		}
		public bool IsHidden {
			get;
			set;
		}
		///<summary>This is only used for Appt type changes. Otherwise this should be saved to Appt pattern in case of later overrides.</summary>
		public string Pattern {
			get;
			set;
		}
	}
	#endregion
	#region AppointmentX
	///<summary>Represents an appointment. Is extensible with things like Provider, Operatory, and Clinic relations to simply calls to the server for many scenarios.</summary>
	public class AppointmentX:XamModel {
		///<summary>Primary Key. </summary>
		public long AptNum {
			get;
			set;
		}
		///<summary>FK to Patient.PatNum. </summary>
		public long PatNum {
			get;
			set;
		}
		///<summary>FK to Operatory.OperatoryNum. </summary>
		public long OperatoryNum {
			get;
			set;
		}
		///<summary>FK to Clinic.ClinicNum. </summary>
		public long ClinicNum {
			get;
			set;
		}
		///<summary>Denotes that the appointment is an ASAP appointment.</summary>
		public bool IsASAP {
			get;
			set;
		}
		///<summary>Date and Time that the appointment is scheduled for. </summary>
		public DateTime AptDateTime {
			get;
			set;
		}
		///<summary>FK to Provider.ProvNum. </summary>
		public long ProvNum {
			get;
			set;
		}
		///<summary>FK to Provider.ProvNum. </summary>
		public long HygNum {
			get;
			set;
		}
		///<summary>Enum EnumAppointmentStatus. </summary>
		public AptStatus Status {
			get;
			set;
		}
		///<summary>Displayed in red in FormAppointments and will also be entered into each procedure upon completion.</summary>
		public string ProcedureDescription {
			get;
			set;
		}
		public string Note {
			get;
			set;
		}
		public string Pattern {
			get;
			set;
		}
		///<summary>Time at which patient was “Asked To Arrive”. </summary>
		public DateTime AskedToArriveDateTime {
			get;
			set;
		}
		///<summary>Time at which patient “Arrived”. Automatically set when patient is marked CheckedIn. </summary>
		public DateTime ArrivedDateTime {
			get;
			set;
		}
		///<summary>Time at which patient was “Seated”. Automatically set when patient is marked Alrived. </summary>
		public DateTime SeatedDateTime {
			get;
			set;
		}
		///<summary>Time at which patient was “Dismissed”. Automatically set when patient is marked Complete. </summary>
		public DateTime DismissedDateTime {
			get;
			set;
		}
		///<summary>FK to appointmenttype.AppointmentTypeNum, which links to definition for this apt type.</summary>
		public long AppointmentTypeNum {
			get;
			set;
		}
		///<summary>Intended to display into the LabCaseList.</summary>
		public string LabName {
			get;
			set;
		}
		///<summary>True if confirmation was done for the appointment.  Originally, this worked only when the pat used Demandforce or some other confirmation service.</summary>
		public bool IsAppointmentConfirmed {
			get;
			set;
		}
		///<summary>FK to definition.DefNum.  Only used when doing confirmation lists.  This will only contain a value if the Appt.IsAppointmentConfirmed was set to a different value in the UI.</summary>
		public long ConfirmedDefNum {
			get;
			set;
		}
		///<summary>Must be filled with all appointment views the user has access to in order for this appointment to be properly returned during appointment searches.</summary>
		public List<string> ListApptViewDisplayItems {
			get;
			set;
		}
		///<summary>Default -1.  Overrides all other colors, like provider color.</summary>
		public int ColorOverride {
			// A value of -1 means no override, so the normal colors apply.
			get;
			set;
		}
		///<summary>Not in the database.</summary>
		public bool IsHygiene {
			get;
			set;
		}
		///<summary>FK to usernum of the user who created this appointment. Must remain a 0 for all appointments because some MWs will not be connecting with an employee. Compares against -1 when using search queries to accommodate "all entry users".</summary>
		public long SecUserNumEntry {
			// Stays 0 for appointments created without an employee user. Search queries use -1 to
			// mean any entry user.
			get;
			set;
		}
		///<summary>Not in the DB, calculated based on Pattern.</summary>
		public int AppointmentDuration {
			get {
				// An empty or whitespace Pattern gives a duration of 0 instead of throwing.
				if(string.IsNullOrWhiteSpace(Pattern)) {
					return 0;
				}
				// Each character of Pattern counts as 5, so "XX//" gives 20. Changing the time
				// increment means changing this multiplier.
				return 5*Pattern.Length;
			}
		}
		///<summary>Not in DB. Filled in server ODAppointments.Load procedure.</summary>
		[Newtonsoft.Json.JsonIgnore]
		public ClinicX Clinic {
			get;
			set;
		}
		///<summary>Not in DB. Filled in server ODAppointments.Load procedure.</summary>
		[Newtonsoft.Json.JsonIgnore]
		public ProviderX Hygienist {
			get;
			set;
		}
		///<summary>Not in DB. Filled in server ODAppointments.Load procedure.</summary>
		[Newtonsoft.Json.JsonIgnore]
		public OperatoryX Operatory {
			get;
			set;
		}
		///<summary>Not in DB. Filled in server ODAppointments.Load procedure.</summary>
		[Newtonsoft.Json.JsonIgnore]
		public ProviderX Provider {
			get;
			set;
		}
		///<summary>Not in DB. Filled in server ODAppointments.Load procedure. Will be null if ConfirmedDefNum = 0, AKA not set.</summary>
		[Newtonsoft.Json.JsonIgnore]
		public DefX ConfirmedDef {
			get;
			set;
		}
		///<summary>Not in DB. Filled in server ODAppointments.Load procedure. Will be null if AppointmentTypeNum = 0, AKA not set.</summary>
		[Newtonsoft.Json.JsonIgnore]
		public AppointmentTypeX AppointmentType {
			get;
			set;
		}
		public List<ProcedureX> ListProceduresOnThisAppointment { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public System.Drawing.Color HygienistColor {
			get {
				if(Hygienist==null) {
					return System.Drawing.Color.FromArgb(0,173,238);
				}
				// ProvColor is read as packed 32-bit ARGB, so its top byte is the alpha.
				return System.Drawing.Color.FromArgb(Hygienist.ProvColor);
			}
		}
		[Newtonsoft.Json.JsonIgnore]
		public object Tag { get; set; }
		
		///<summary>Returns a shallow copy of the current Appointment.</summary>
		public AppointmentX Copy(){
			// Shallow copy: the list and the related objects such as Clinic and Provider stay
			// shared with the original.
			return (AppointmentX)this.MemberwiseClone();
		}
	}
	#endregion
	#region ClinicX
	public class ClinicX:XamModel {
		///<summary>Primary key.</summary>
		public long ClinicNum {
			get;
			set;
		}
		///<summary>Understandably this would be the clinic's Abbreviation, but it is always saved as Description in the table due to legacy issues. Two clinics cannot have the same Description. Only 4 to 5 characters is the recommended length.</summary>
		public string Abbr {
			get;
			set;
		}
		///<summary>Full descriptive name of the clinic.</summary>
		public string Desc {
			get;
			set;
		}
		///<summary>The order that the operatories will show up when they are in one data set.</summary>
		public int ItemOrder {
			get;
			set;
		}
		///<summary>If the column is set to 1, this clinic will be hidden and will no longer show up in many places within the program.</summary>
		public bool IsHidden {
			get;
			set;
		}
	}
	#endregion
	#region DefX
	/// <summary>
	/// One row type serves every category. Which fields mean something depends on Category, for
	/// example ItemColor for operatories and appointment types.
	/// </summary>
	public class DefX:XamModel {
		///<summary>Primary key.</summary>
		public long DefNum {
			get;
			set;
		}
		///<summary>Enum:DefCat Definition category. Definitions for appointment types appear in a separate list from all the others.</summary>
		public DefCat Category {
			get;
			set;
		}
		///<summary>Name of the item.</summary>
		public string ItemName {
			get;
			set;
		}
		///<summary>Can be used as a sort of notes field. Currently used by the program as additional information, such as in image modality types, it will store "BW" for Bitewings, additional codes for operatory numbers, nsmeric codes for confirmation status, and many more.</summary>
		public string ItemValue {
			get;
			set;
		}
		///<summary>Only used for operatories and appointment types.</summary>
		public int ItemColor {
			get;
			set;
		}
		///<summary>All defs have an item order.</summary>
		public int ItemOrder {
			get;
			set;
		}
		public bool IsHidden { get; set; }
	}
	#endregion
	#region MobileAppDeviceX
	public class MobileAppDeviceX {
		///<summary>This is the UniqueID that will be listed when Debug is TRUE in the project attribute console setting.</summary>
		public const string DebugUniqueID="DEBUG_ID";
	}
	#endregion
	#region MobileDataByteX
	///<summary>The sole purpose of this table is to hold the data we pass to the States OID/UDI form and that is it, so the front end can interact with it. Helps us avoid a chain of multiple succeeded but failed requests.</summary>
	public class MobileDataByteX:XamModel {
		/// <summary>
		/// Payloads travel as Base64 strings so that binary form data survives the JSON round trip.
		/// </summary>
		public long MobileDataByteNum;
		public String RawBase64Data;
		public String RawBase64Code;
		public long PatNum;
		public String RawBase64Tag;
		public eActionType ActionType;
	}
	#endregion
	#region AppointmentModuleDataX
	///<summary>Holds data for the appointments module.</summary>
	public class AppointmentModuleDataX:XamModel {
		///<summary>Date that is currently displayed within the module.</summary>
		public DateTime ApptDate {
			get;
			set;
		}
		///<summary>Op that is currently seleted.</summary>
		public long OpNum {
			get;
			set;
		}
		public List<BlockoutX> ListBlockouts {
			get;
			set;
		}
		public List<AppointmentX> ListAppointments {
			get;
			set;
		}
	}
	#endregion
	#region BlockoutX
	///<summary>Blockouts for both hours closed, and specific blockouts.</summary>
	public class BlockoutX:XamModel {
		///<summary>Primary key, but for blockouts called ScheduleNum for historical reasons.</summary>
		public long ScheduleNum {
			get;
			set;
		}
		///<summary>The time on the Date specified in the DateTStamp field that the blockout starts.</summary>
		public DateTime StartDateTime {
			get;
			set;
		}
		///<summary>The time on the Date specified in the DateTStamp field that the blockout ends.</summary>
		public DateTime EndDateTime {
			get;
			set;
		}
		///<summary>FK to definition.DefNum. Indicates the type of blockout to avoid separate tables which would cost a whole lot more to maintain.</summary>
		public long BlockoutTypeDefNum {
			get;
			set;
		}
		///<summary>A key indicating what FK Operatory.OperatoryNum is to this DateTime range.</summary>
		public long OperatoryNum {
			get;
			set;
		}
		public string Note {
			get;
			set;
		}
		///<summary>Not in DB. Filled in server query.</summary>
		[JsonIgnore]
		public DefX BlockoutTypeDef {
			get;
			set;
		}
		///<summary>Not in DB. Derived from blockout type defnum.</summary>
		[JsonIgnore]
		public string BlockoutName {
			get {
				// Gives an empty string rather than null when the type def has not been loaded.
				return this.BlockoutTypeDef?.ItemName??"";
			}
		}
		///<summary>Not in DB. Derived from blockout type defnum. Returns -1 if not set</summary>
		[JsonIgnore]
		public int Color {
			get {
				// Gives -1 when BlockoutTypeDef is not loaded, and callers must treat that as "no
				// color".
				return this.BlockoutTypeDef?.ItemColor??-1;
			}
		}
		///<summary>Not in DB. . Derived from blockout type defnum.</summary>
		[JsonIgnore]
		public bool DoNotSchedule {
			get {
				// True when "NS" appears anywhere in the def's ItemValue. A missing def or a null
				// ItemValue gives false.
				return this.BlockoutTypeDef?.ItemValue?.Contains("NS")??false;
			}
		}
	}
	#endregion
	#region CheckinX
	/// <summary>
	/// Data for one patient's self check-in. The two list fields with initializers start empty so
	/// that a fresh instance always has a list to add to.
	/// </summary>
	public class CheckinX:XamModel {
		///<summary>Main Patient that was loaded.</summary>
		public PatientX Patient;
		///<summary>Appointments that are immediate relatives of the primary. </summary>
		public List<AppointmentX> Appointments;
		public List<ClinicX> Clinics {
			get;
			set;
		}
		public List<OperatoryX> Ops {
			get;
			set;
		}
		///<summary>List of sheets associated with the patient's appointment. By default this will contain the self check-in sheet for the current patient.</summary>
		public List<SheetX> Sheets=new List<SheetX>();
		public List<ProviderX> Providers {
			get;
			set;
		}
		///<summary>This will hold all of the treatment plans that have been selected to be shown in the Patient's account at check-in. Including both filled and and blank treatment plan PDF's</summary>
		public List <TreatmentPlanX> ListTreatmentPlans=new List<TreatmentPlanX >();
		///<summary>True if the action in question should take a picture after performing it.</summary>
		public bool DoTakePicture;
		///<summary>The pictures the office asks the patient for at check-in; the taken bytes go back on each.</summary>
		public List<ImageCaptureX> ListImageCaptures;
		///<summary>True if check-in offers to make a payment and view statements.</summary>
		public bool MakePayment;
		public bool DoTwoFactorAuth;
		public AvailableTwoFactorMethods TwoFactorAuthOptions;
		[JsonIgnore]
		public bool IsValidAppointment {
			get {
				// Requires at least one appointment and a patient with a positive PatNum. A PatNum
				// of 0 counts as not loaded.
				return  Appointments!=null && Appointments.Count>0 && Patient!=null && Patient.PatNum > 0;
			}
		}
		[JsonIgnore]
		public bool IsValidSheets {
			get {
				// Sheets are only considered once the appointment part is valid, so a patient
				// without appointments never shows sheets.
				return IsValidAppointment && Sheets!=null && Sheets.Count>0;
			}
		}
		///<summary>Will be null if not valid, or the main appointment if one is associated.</summary>
		private AppointmentX _curAppointment=null;
		///<summary>Will be null if not valid, or the main appointment if one is associated.</summary>
		[JsonIgnore]
		public AppointmentX CurAppointment {
			get {
				if(!IsValidAppointment) {
					return null;
				}
				// Caches the first result. Changing Appointments after the first read does not
				// change the appointment returned.
				if(_curAppointment!=null) {
					return _curAppointment;
				}
				if(Appointments.Count==1) {
					_curAppointment=Appointments[0];
				}
				else {
					// Picks the earliest AptDateTime. On a tie, the first appointment in list
					// order wins.
					_curAppointment=Appointments.First(x => x.AptDateTime==Appointments.Min(y => y.AptDateTime));
				}
				return _curAppointment;
			}
		}
	}
	#endregion
	#region MobileCacheResultX
	/// <summary>
	/// ListSignalXs starts empty so that a cache result without signals still deserializes to an
	/// empty list rather than null.
	/// </summary>
	public class MobileCacheResultX:XamModel {
		public MobileCacheX MobileCache {
			get;
			set;
		}
		public List <SignalX> ListSignalXs {
			get;
			set;
		}=new List <SignalX>();
	}
	#endregion MobileCacheResultX
	#region MobileCacheX
	public class MobileCacheX:XamModel {
		///<summary>Remote read only cache of the Clinic enabled preference.</summary>
		public bool HasClinicsEnabled {
			get;
			set;
		}
		///<summary>Remote read only cache of the Texting enabled preference. True if the customer has at least one phone number. Only triggered by the internal Texting ToS.</summary>
		public bool HasTextingEnabled {
			get;
			set;
		}
		///<summary>Remote read only cache of the computed Erx enabled boolean.</summary>
		public bool IsErxEnabled {
			get;
			set;
		}
		///<summary>Remote read only cache of if the cur user is an employee.</summary>
		public bool IsCurUserEmployee {
			get;
			set;
		}
		public DateTime DateTimeServerOnInit {
			get;
			set;
		}
		public int SignalRestartHours {
			get;
			set;
		}
		public int SignalIntervalSeconds {
			get;
			set;
		}
		public int AppointmentTimeIncrement {
			get;
			set;
		}
		///<summary>The user asscoicated with the cached data.</summary>
		public UserOdX UserCur {
			get;
			set;
		}
		///<summary>The time in which this cache was refreshed. This is important because if there is a transition state, say a classic office intializes the cache while the enterprise preference is set to True, and then sets to False, if the office calls back to enterprise Operatories, they will be empty, causing our Appointments module to be broken.</summary>
		public DateTime TimeRefreshed {
			get;
			set;
		}
		public List<long> ListAvailableClinicNums {
			get;
			set;
		}
		public bool AllowDoubleBooking { get; set; }
		///<summary>Remote read only cache of the preference for perio implants preference.</summary>
		public bool PerioImplantsNotMissing {
			get;
			set;
		}
		///<summary>Remote read only cache of the perio red probe.</summary>
		public int PerioRedProbe {
			get;
			set;
		}
		///<summary>Remote read only cache of the perio red MGJ.</summary>
		public int PerioRedMGJ {
			get;
			set;
		}
		///<summary>Remote read only cache of the shaded color for gingival margin adjusted attachment level (in an ideal world would call clinical attachment level due to industry standards).</summary>
		public int PerioRedGing {
			get;
			set;
		}
		///<summary>Remote read only cache of the clinical attachment level threshold above this number will be colored in the grid.</summary>
		public int PerioRedCal {
			get;
			set;
		}
		///<summary>Remote read only cache of the numerical value for furcation level.</summary>
		public int PerioRedFurc {
			get;
			set;
		}
		///<summary>Remote read only cache of the numerical value for tooth mobility.</summary>
		public int PerioRedMobility {
			get;
			set;
		}
		public bool ShowSolidBlockouts {
			get;
			set;
		}
	}
	#endregion MobileCacheX
	#region PatientInfoX
	public class PatientInfoX:XamModel {
		public PatientX Patient {
			get;
			set;
		}
		public List<AppointmentX> ListAppointments {
			get;
			set;
		}
		public List<AllergyX> ListAllergies {
			get;
			set;
		}
		public List<RxPatX> ListPrescriptions {
			get;
			set;
		}
	}
	#endregion PatientInfoX
	#region SignalRequestX
	/// <summary>
	/// Each tuple pairs a signal type with the earliest time this client already knows, so the
	/// server only needs to return newer signals.
	/// </summary>
	public class SignalRequestX:XamModel {
		///<summary>SignalTypes and the first DateTime value this MW knows about</summary>
		public List<Tuple<SignalType,DateTime>> ListSignalTypes {
			get;
			set;
		}
		///<summary>Clinic nums currently available for the workstation based on its registration key.</summary>
		public List <long > ListClinicNums {
			get;
			set;
		}
		///<summary>The UserNum of the current MW selected User..</summary>
		public long UserNum {
			get;
			set;
		}
		///<summary>Will be the start of the scheduled time or default DateTime.Min.</summary>
		public DateTime DateViewingStart {
			get;
			set;
		}
		///<summary>Will be the end of the scheduled time or DateTime.Max.</summary>
		public DateTime DateViewingEnd {
			get;
			set;
		}
	}
	#endregion SignalRequestX
	#region ValidationResultX
	public class ValidationResultX:XamModel {
		///<summary>True if the device has been associated with either a clinic or an operatory in Mobile Devices.</summary>
		public bool IsDeviceValid;
		///<summary>FeatureDefEnabled->MOBILEWEB->AllowSelfCheckin is true .</summary>
		public bool AllowSelfCheckin;
		///<summary>Provides success or erros messages for the user to review.</summary>
		public string MessageComplete;
		///<summary>FeatureDefEnabled->MOBILEWEB->PatientPicture is true. </summary>
		public bool AllowPatientPicture;
		///<summary>Sen via session to the MW screen, any other configs should be sent through this system.</summary>
		public bool DoGetFormsOnCheckin;
		/// <summary>
		/// Identifies the device record that the validation checked.
		/// </summary>
		public long MobileAppDeviceNum;
		public bool HasMultiPageCheckin;
	}
	#endregion
	#region OperatoryX
	///<summary>Operatories are shown as columns in the appointment module. Clinic Operatories can only be visible to the assigned clinic and may only see operatories sharing their ClinicNum. Clinic users may not set an operatory's visibility across all clinics (ClinicNum of 0), nor may they set an operatory to an like clinic (eg. when Clinic 1 is set for an operatory, Clinic 2 may not change the ClinicNum to Clinic 1).</summary>
	public class OperatoryX:XamModel {
		///<summary>Primary key.</summary>
		public long OperatoryNum {
			get;
			set;
		}
		///<summary>FK to Clinic.ClinicNum. </summary>
		public long ClinicNum {
			get;
			set;
		}
		///<summary>Is hidden if the user should no longer be scheduling appointments on this operatory. </summary>
		public bool IsHidden {
			get;
			set;
		}
		///<summary>Name of the operatory ie Reception or 1-A. </summary>
		public string OpName {
			get;
			set;
		}
		public string Abbrev { get; set; }
		///<summary>The order that the Operatories will show up when they are in one data set.</summary>
		public int ItemOrder {
			get;
			set;
		}
	}
	#endregion
	#region PatientX
	public class PatientX:XamModel {
		public long PatNum {
			get;
			set;
		}
		public string LName {
			get;
			set;
		}
		public string FName {
			get;
			set;
		}
		public string MiddleI {
			get;
			set;
		}
		///<summary>Commonly used patients will have a preferred name for chart identification. Can be thought of as a nickname. Not required.</summary>
		public string Preferred {
			get;
			set;
		}
		public DateTime Birthdate {
			get;
			set;
		}
		public string Address {
			get;
			set;
		}
		public string Address2 {
			get;
			set;
		}
		public string City {
			get;
			set;
		}
		public string State {
			get;
			set;
		}
		public string Zip {
			get;
			set;
		}
		public string HmPhone {
			get;
			set;
		}
		public string WkPhone {
			get;
			set;
		}
		public string WirelessPhone {
			get;
			set;
		}
		public string Email {
			get;
			set;
		}
		///<summary>Enum YN or U</summary>
		public YNU TxtMsgOk {
			get;
			set;
		}
		///<summary>If the patients "Preferred" name exists, it will be used. Otherwise use the first.</summary>
		[JsonIgnore]
		public string DisplayFirstName {
			get {
				return string.IsNullOrEmpty(Preferred) ? FName : Preferred;
			}
		}
		///<summary>Will contain the last name if exists, else it will just use the first name.</summary>
		[JsonIgnore]
		public string DisplayFullName {
			get {
				return (string.IsNullOrWhiteSpace(LName) ? "" : LName + ", ")+DisplayFirstName;
			}
		}
		///<summary>Will contain the patients address if exists.</summary>
		[JsonIgnore]
		public string FullAddress {
			get {
				// Address2 is deliberately left out. Blank parts are dropped so that no stray ", "
				// separators appear.
				List<string> addressString=new List<string>(){
					Address,
					City,
					State,
					Zip
				};
				addressString=addressString.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
				if(addressString.Count==0) {
					return "";
				}				
				return string.Join(", ",addressString);//Example Output: "123 Elm St, Beverly Hills, CA, 90210"
			}
		}
		///<summary>Will prevent us from overriding other data on the server when updating patient info.</summary>
		[JsonIgnore]
		public bool HasValidPhone {
			get {
				// Any one non-empty phone field is enough. This check guards updates against
				// overwriting existing phone numbers with blanks.
				return !string.IsNullOrEmpty(HmPhone) || !string.IsNullOrEmpty(WkPhone) || !string.IsNullOrEmpty(WirelessPhone);
			}
		}	
	}
	#endregion
	#region PaymentX
	public class PaymentX:XamModel {
		public long PayNum {
			get;
			set;
		}
		public string PatNamePayor {
			get;
			set;
		}
		public DateTime PayDate {
			get;
			set;
		}
		public double PayAmt {
			get;
			set;
		}
		public string PayMethod {
			get;
			set;
		}
		public bool IsPending {
			get;
			set;
		}
	}
	#endregion
	#region PaySplitX
	///<summary>Pay Split is a way to associate a portion of a payment to a certain Guratantor or Patient. Also holds Procedure Payment Plan split apportion data.</summary>
	public class PaySplitX:XamModel {
		public long PayNum {
			get;
			set;
		}
		public long SplitNum {
			get;
			set;
		}
		public double SplitAmt {
			get;
			set;
		}
		///<summary>This amount only applies to paysplits saved in the database. It is not an actual column in the database, but is a way to set the data fields when updating one of these.</summary>
		public double PayAmt {
			get;
			set;
		}
		///<summary>This date only applies to paysplits saved in the database. It is not an actual column in the databse, but is a way to set the data fields when updating one of these.</summary>
		public DateTime PayDate {
			get;
			set;
		}
		///<summary>This method only applies to paysplits saved in the database. It is not an actual column in the databse, but is a way to set the data fields when updating one of these.</summary>
		public string PayMethod {
			get;
			set;
		}
		public string PatPayorDisplayName {
			get;
			set;
		}
		public string PatSplitDisplayName {
			get;
			set;
		}
		public string PatGuranatorDisplayName {
			get;
			set;
		}
		///<summary>FK to the procedure or the adjustment that this split pays, 0 if none.</summary>
		public long ProcNum { get; set; }
		public long AdjNum { get; set; }
		///<summary>People can potentially pay off another patient's account balance. This column allows viewing the balance as part of the same family as the account being paid.</summary>
		public bool IsInFamily {
			get;
			set;
		}
	}
	#endregion
	#region PerioExamX
	///<summary>The exam header for a series of perio measures, based on date an time and provider.</summary>
	public partial class PerioExamX:XamModel {		
		///<summary>Primary key.</summary>
		public long PerioExamNum {
			get;
			set;
		}
		public long PatNum {
			get;
			set;
		}
		public DateTime ExamDate {
			get;
			set;
		}
		public long ProvNum {
			get;
			set;
		}
		///<summary>Not in DB.</summary>
		// Left out of JSON, so Provider is null after deserialization. ProvNum and ProvDesc still travel.
		[JsonIgnore]
		public ProviderX Provider {
			get;
			set;
		}
	}
	#endregion
	#region PerioMeasureX
	///<summary>An entry in the Perio chart that is a specific type and contains values based on measuring each tooth in 6 locations: MB, B, DB, ML, L, DL.</summary>
	public class PerioMeasureX:XamModel {
		///<summary>The primary key.</summary>
		public long PerioMeasureNum {
			get;
			set;
		}
		///<summary>FK to perioexam.PerioExamNum.</summary>
		public long PerioExamNum {
			get;
			set;
		}
		///<summary>Enum: EnumPerioMeasureSequence MGJ</summary>
		public PerioSequenceType SequenceType {
			get;
			set;
		}
		public int IntTooth {
			get;
			set;
		}
		public int ToothValue {
			get;
			set;
		}
		public int MBvalue {
			get;
			set;
		}
		public int Bvalue {
			get;
			set;
		}
		public int DBvalue {
			get;
			set;
		}
		public int MLvalue {
			get;
			set;
		}
		public int Lvalue {
			get;
			set;
		}
		public int DLvalue {
			get;
			set;
		}

		public PerioMeasureX() {				
		}

		/// <summary>
		/// Sites that are not given a value default to -1, which keeps them apart from a measured
		/// 0.
		/// </summary>
		public PerioMeasureX(long perioExamNum,PerioSequenceType sequenceType,int intTooth,int toothValue=-1,int mbValue=-1,int bValue=-1
			,int dbValue=-1,int mlValue=-1,int lValue=-1,int dlValue=-1) {
			PerioExamNum=perioExamNum;
			SequenceType=sequenceType;
			IntTooth=intTooth;
			ToothValue=toothValue;
			MBvalue=mbValue;
			Bvalue=bValue;
			DBvalue=dbValue;
			MLvalue=mlValue;
			Lvalue=lValue;
			DLvalue=dlValue;
		}
	}
	#endregion PerioMeasureX
	#region PharmacyX
	///<summary>Used to hold lab and pharmacy information in patient chart.</summary>
	public class PharmacyX:XamModel {
		///<summary>Primary key.</summary>
		public long PharmacyNum {
			get;
			set;
		}
		public string StoreName {
			get;
			set;
		}
		public string Phone {
			get;
			set;
		}
		public string Fax {
			get;
			set;
		}
		public string Address {
			get;
			set;
		}
		public string Address2 {
			get;
			set;
		}
		public string City {
			get;
			set;
		}
		public string State {
			get;
			set;
		}
		public string Zip {
			get;
			set;
		}
		///<summary>Notes about pharmacy and special instructions.</summary>
		public string Note {
			get;
			set;
		}
		///<summary>A list comprised of the Clinics that this pharmacy is associated with</summary>
		public List<long> ListClinicNums {
			get;
			set;
		}
	}
	#endregion PharmacyX
	#region ProviderX
	public class ProviderX:XamModel {
		///<summary>Primary key.</summary>
		public long ProvNum {
			get;
			set;
		}
		public string FName {
			get;
			set;
		}
		public string LName {
			get;
			set;
		}
		public string Abbreviation {
			get;
			set;
		}
		public int ProvColor {
			get;
			set;
		}
		public bool IsHidden {
			get;
			set;
		}
		public string PreferredName {
			get;
			set;
		}
		///<summary>Is this provider an erx clinician</summary>
		public bool IsErxClinician { get; set; }
		///<summary>Not stored in database.</summary>
		public ProviderDashboardDataX DashboardData { get; set; }
		///<summary>Not in db, filled server side on load, or when required.</summary>
		[JsonIgnore]
		public string DisplayName {
			get {
				// Example: FName "Ann" with LName "Lee" gives "Ann Lee", and FName "Ann" alone
				// gives "Ann". Only when both are empty does Abbreviation become the name.
				string retVal=this.FName;
				if(!String.IsNullOrEmpty(this.LName)) {
					if(!String.IsNullOrEmpty(retVal)) {
						retVal+=" ";
					}
					retVal+=this.LName;
				}
				if(String.IsNullOrEmpty(retVal)) {
					retVal=this.Abbreviation;
				}
				return retVal;
			}
		}
	}
	#endregion
	#region ReportX
	/// <summary>
	/// The same type carries the request out and the filled results back. The results come only
	/// from the server.
	/// </summary>
	public class ReportX : ReportRequestX {
		///<summary>Returned and filled on the server</summary>
		public System.Data.DataSet DataSet{get;set;}
		///<summary>Returned and filled on the server</summary>
		public Dictionary<string,List<ReportColumn>> DictTableColumns {get;set;}
	}
	#endregion
	#region ReportRequestX
	///<summary>Wrapped class that will define all aspects of the report being requested.</summary>
	public class ReportRequestX : XamModel{
		/// <summary>
		/// Starts at None and always has a params object, so a fresh request never needs null
		/// checks.
		/// </summary>
		public InternalReportType InternalType {get;set;} = InternalReportType.None;
		public ReportXParams ReportParams {get;set;} = new ReportXParams();
		public long UserNum {get;set;}
		public long ClinicNum {get;set;}
	}
	#endregion
}
