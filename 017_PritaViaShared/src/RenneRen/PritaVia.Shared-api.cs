/*
 * Static async wrappers that each turn one call into a remote request. The method's arguments go
 * into an object array in parameter order, together with a service name string, the method name
 * string, and the registration key, login clinic, request key and compression flag from
 * PersistentProperties. The XamarinRequest is serialized and passed to
 * ProcessXamarin.ProcessOrThrowRequest, which throws on error nodes in the reply or deserializes
 * the body. Methods returning Task pass isVoid true, so their reply body is never deserialized.
 * The server side is named only by these strings, so a typo or wrong argument order still
 * compiles.
 */
namespace RenneRen
{
	/// <summary>
	/// Groups the calls sent under the MeldaRelWebCore.TreatmentPlanModuleDataXs service name; the
	/// class holds no state.
	/// </summary>
	public  class TreatmentPlanModuleDataXsDto
	{
		/// <summary>
		/// Sends patNum and the whole module data object; the result is a new
		/// TreatmentPlanModuleDataX deserialized from the reply, or null if the reply does not
		/// deserialize.
		/// </summary>
		public static async System.Threading.Tasks.Task<TreatmentPlanModuleDataX> ArchiveTreatmentPlan_22_3_1(long patNum,TreatmentPlanModuleDataX treatmentPlanModuleDataX)
		{
			// The four PersistentProperties values are read each time a request is built, so a
			// change to the login clinic applies from the next call on.
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanModuleDataXs","ArchiveTreatmentPlan_22_3_1",new System.Object[]{patNum,treatmentPlanModuleDataX},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Sends the plan to delete alongside patNum and returns module data from the reply rather
		/// than anything about the deleted plan alone.
		/// </summary>
		public static async System.Threading.Tasks.Task<TreatmentPlanModuleDataX> DeleteTreatmentPlan_22_3_1(long patNum,TreatmentPlanX treatPlanX)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanModuleDataXs","DeleteTreatmentPlan_22_3_1",new System.Object[]{patNum,treatPlanX},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Sends the whole plan list in one request; the returned list is used exactly as
		/// deserialized, with its count and order taken from the reply.
		/// </summary>
		public static async System.Threading.Tasks.Task<System.Collections.Generic.List<MobileDataByteX>> GetPDFForTreatmentPlans_22_3_1(long patNum,System.Collections.Generic.List<TreatmentPlanX> listTreatmentPlanXs)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<System.Collections.Generic.List<MobileDataByteX>>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanModuleDataXs","GetPDFForTreatmentPlans_22_3_1",new System.Object[]{patNum,listTreatmentPlanXs},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Same shape as the archive call: patNum plus one plan, with the reply deserialized to
		/// module data and passed through foreign-key repair when a handler is set.
		/// </summary>
		public static async System.Threading.Tasks.Task<TreatmentPlanModuleDataX> GetTreatmentPlanData_22_3_1(long patNum,TreatmentPlanX treatmentPlanX)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanModuleDataXs","GetTreatmentPlanData_22_3_1",new System.Object[]{patNum,treatmentPlanX},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Sends the current module data object; the refreshed data comes back as a separately
		/// deserialized instance, and this method does not write to the argument.
		/// </summary>
		public static async System.Threading.Tasks.Task<TreatmentPlanModuleDataX> RefreshTreatmentPlanData_22_3_1(long patNum,TreatmentPlanModuleDataX treatmentPlanModuleDataX)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanModuleDataXs","RefreshTreatmentPlanData_22_3_1",new System.Object[]{patNum,treatmentPlanModuleDataX},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
	}
	/// <summary>
	/// Groups the calls sent under the MeldaRelWebCore.TreatmentPlanXs service name; the set and
	/// sign calls return no value.
	/// </summary>
	public  class TreatmentPlanXsDto
	{
		/// <summary>
		/// Returns the patient's plans, or null rather than an empty list if the reply does not
		/// deserialize, so callers must check for null.
		/// </summary>
		public static async System.Threading.Tasks.Task<System.Collections.Generic.List<TreatmentPlanX>> GetTreatmentPlansForPat_22_3_1(long patNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<System.Collections.Generic.List<TreatmentPlanX>>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanXs","GetTreatmentPlansForPat_22_3_1",new System.Object[]{patNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Passes isVoid true, so the reply body is skipped; server error nodes are still checked
		/// first and thrown as exceptions.
		/// </summary>
		public static async System.Threading.Tasks.Task SetTreatmentPlanMobileAppDevice_21_2_1(long mobileAppDeviceNum,long treatPlanNum)
		{
			// The System.String type argument only fills the generic signature; with isVoid set
			// the method returns default, which the await discards.
			await ProcessXamarin.ProcessOrThrowRequest<System.String>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanXs","SetTreatmentPlanMobileAppDevice_21_2_1",new System.Object[]{mobileAppDeviceNum,treatPlanNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)),true);
		}
		/// <summary>
		/// Both signature strings travel in the argument array after the plan number; success is
		/// known only by the absence of an exception.
		/// </summary>
		public static async System.Threading.Tasks.Task SignTreatmentPlan_19_4_1(long treatPlanNum,string signaturePatient,string signaturePractice)
		{
			await ProcessXamarin.ProcessOrThrowRequest<System.String>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.TreatmentPlanXs","SignTreatmentPlan_19_4_1",new System.Object[]{treatPlanNum,signaturePatient,signaturePractice},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)),true);
		}
	}
	/// <summary>
	/// Groups the calls sent under the MeldaRelWebCore.UserAlvoRo service name: credential checks,
	/// PIN checks and PIN changes, with usernames, passwords and PINs passed as ordinary array
	/// values.
	/// </summary>
	public  class UserAlvoRoDto
	{
		/// <summary>
		/// Returns the user object from the reply, or null if the reply does not deserialize; error
		/// nodes in the reply are thrown instead.
		/// </summary>
		public static async System.Threading.Tasks.Task<UserOdX> GetUserOdXValidateUserForCheckin_22_3_1(string username,string password)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<UserOdX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.UserAlvoRo","GetUserOdXValidateUserForCheckin_22_3_1",new System.Object[]{username,password},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// A false reply and a reply that fails JSON parsing both give false, because
		/// TryDeserializeObject leaves the default false and still reports success for a value
		/// type; a failed parse also starts the expiry check.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> IsPinValid_19_2_1(string username,string pin)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<System.Boolean>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.UserAlvoRo","IsPinValid_19_2_1",new System.Object[]{username,pin},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Looks the user up by userNum instead of credentials; null comes back if the reply does
		/// not deserialize.
		/// </summary>
		public static async System.Threading.Tasks.Task<UserOdX> GetUserOdX_22_3_1(long userNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<UserOdX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.UserAlvoRo","GetUserOdX_22_3_1",new System.Object[]{userNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Void call sending the username with the new PIN; finishing without an exception is the
		/// only sign of success.
		/// </summary>
		public static async System.Threading.Tasks.Task SetPinForUser_19_2_1(string username,string newPin)
		{
			await ProcessXamarin.ProcessOrThrowRequest<System.String>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.UserAlvoRo","SetPinForUser_19_2_1",new System.Object[]{username,newPin},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)),true);
		}
		/// <summary>
		/// Sends username, password and PIN together and returns the user object from the reply,
		/// unlike SetPinForUser_19_2_1, which returns nothing.
		/// </summary>
		public static async System.Threading.Tasks.Task<UserOdX> SetUserOdXClinicalPIN_22_3_1(string username,string password,string PIN)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<UserOdX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.UserAlvoRo","SetUserOdXClinicalPIN_22_3_1",new System.Object[]{username,password,PIN},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Returns bool under the same rule as IsPinValid_19_2_1: an unparsable reply reads as
		/// false.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> ValidateUserForCheckin_19_2_1(string username,string password)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<System.Boolean>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.UserAlvoRo","ValidateUserForCheckin_19_2_1",new System.Object[]{username,password},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Returns a long; a reply that fails parsing gives 0, since the default for a value type
		/// is never null and so counts as a successful result.
		/// </summary>
		public static async System.Threading.Tasks.Task<System.Int64> ValidateUserForMobileWeb_19_2_1(string username,string password)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<System.Int64>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.UserAlvoRo","ValidateUserForMobileWeb_19_2_1",new System.Object[]{username,password},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
	}
	/// <summary>
	/// Groups the calls sent under the MeldaRelWebCore.PaymentPlanXs service name.
	/// </summary>
	public  class PaymentPlanXsDto
	{
		/// <summary>
		/// Returns the patient's payment plans, or null if the reply does not deserialize.
		/// </summary>
		public static async System.Threading.Tasks.Task<System.Collections.Generic.List<PaymentPlanX>> GetPaymentPlanListForPatient_22_3_1(long patNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<System.Collections.Generic.List<PaymentPlanX>>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.PaymentPlanXs","GetPaymentPlanListForPatient_22_3_1",new System.Object[]{patNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Fetches one MobileDataByteX for a single payPlanNum, unlike the treatment plan PDF call,
		/// which takes a list and returns a list.
		/// </summary>
		public static async System.Threading.Tasks.Task<MobileDataByteX> GetPaymentPlanMobileDataBytes_22_3_1(long payPlanNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.PaymentPlanXs","GetPaymentPlanMobileDataBytes_22_3_1",new System.Object[]{payPlanNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Void call with the device number first and the plan number second; both are long, so
		/// swapping them would still compile and send the wrong values.
		/// </summary>
		public static async System.Threading.Tasks.Task SetPaymentPlanMobileAppDevice_21_3_1(long mobileAppDeviceNum,long planNum)
		{
			await ProcessXamarin.ProcessOrThrowRequest<System.String>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.PaymentPlanXs","SetPaymentPlanMobileAppDevice_21_3_1",new System.Object[]{mobileAppDeviceNum,planNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)),true);
		}
		/// <summary>
		/// Sends only the patient signature, unlike SignTreatmentPlan_19_4_1, which also sends a
		/// practice signature; success is the absence of an exception.
		/// </summary>
		public static async System.Threading.Tasks.Task SignPaymentPlan_21_3_1(long planNum,string signaturePatient)
		{
			await ProcessXamarin.ProcessOrThrowRequest<System.String>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.PaymentPlanXs","SignPaymentPlan_21_3_1",new System.Object[]{planNum,signaturePatient},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)),true);
		}
	}
	/// <summary>
	/// Groups the calls sent under the MeldaRelWebCore.ExamSheetsXs service name.
	/// </summary>
	public  class ExamSheetsXsDto
	{
		/// <summary>
		/// Sends patNum and sheetDefNum and returns the SheetX from the reply, or null if it does
		/// not deserialize.
		/// </summary>
		public static async System.Threading.Tasks.Task<SheetX> CreateOneSheetForPatient_22_3_1(long patNum,long sheetDefNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<SheetX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.ExamSheetsXs","CreateOneSheetForPatient_22_3_1",new System.Object[]{patNum,sheetDefNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// The start and end DateTime values go into the argument array unchanged; their Kind and
		/// time of day are not adjusted here.
		/// </summary>
		public static async System.Threading.Tasks.Task<System.Collections.Generic.List<RenneRen.SheetX>> GetExamSheetsForPatient_22_3_1(long patNum,System.DateTime startDate,System.DateTime endDate)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<System.Collections.Generic.List<SheetX>>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.ExamSheetsXs","GetExamSheetsForPatient_22_3_1",new System.Object[]{patNum,startDate,endDate},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
		/// <summary>
		/// Takes only patNum, with no sheet definition or date range, and returns one SheetX or
		/// null.
		/// </summary>
		public static async System.Threading.Tasks.Task<SheetX> GetOneSheetForPatient_22_3_1(long patNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<SheetX>(XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("MeldaRelWebCore.ExamSheetsXs","GetOneSheetForPatient_22_3_1",new System.Object[]{patNum},PritaVia.Base.PersistentProperties.RegKeyNum,PritaVia.Base.PersistentProperties.ClinicNumLogin,PritaVia.Base.PersistentProperties.RequestKey,PritaVia.Base.PersistentProperties.DoCompressDTO)));
		}
	}
}
