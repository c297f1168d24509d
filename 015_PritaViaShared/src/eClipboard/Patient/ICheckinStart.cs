using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient {
	/// <summary>
	/// Check-in operations for one patient on one device. Most calls take patNum and all data calls
	/// are asynchronous.
	/// </summary>
	public interface ICheckinStart:IInjectionWeb {
		/// <summary>
		/// returns help text
		/// </summary>
		/// <param name="status">enum is an PritaVia.Base model, it cannot be turned into a property, so it is being passed in</param>
		string GetHelpText(CheckinStatus status);
		/// <summary>
		/// Puts information about all appointments for today (and the next) into memory
		/// </summary>
		/// <param name="lName">last name of the person</param>
		Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, System.DateTime birthdate, long patNum=0);
		/// <summary>
		/// Updates that appointment to IsArrived = true and returns all Checkin required Sheets,
		/// PLEASE ASSUMING THAT wasPatientPush is ALWAYS set to true as this is for future use.
		/// </summary>
		/// <returns>needed Sheets returned</returns>
		Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed);

		/// <summary>
		/// Uses the Patient Num and Required sheet for that patient to retrieve
		/// the last created sheet for that requriements.
		/// </summary>
		Task<SheetX> GetSingleSheet(long patNum, long sheetNum);
		/// <summary>
		/// Sends everything collected for the patient in one call: sheets, the patient image bytes,
		/// treatment plans, image captures and payment plans together.
		/// </summary>
		Task SubmitCheckinInformation(long patNum,
			List<SheetX> listSheets, 
			byte[] patientImage,
			List<TreatmentPlanX> listTreatPlans,
			List<ImageCaptureX> listImageCaptures,
			List<PaymentPlanX> listPayPlans);

		/// <summary>
		/// Clears out the signals and the patient for this device
		/// </summary>
		Task ClearPatientFromDevice();

		/// <summary>
		/// Returns the raw image based on the passed internal mobile byte number.
		/// </summary>
		Task<byte[]> GetMobileDataBytes(long mobileDataByteNum);

		/// <summary>
		/// Rerieves the document for a particular image capture.
		/// </summary>
		/// <param name="docNum">Document number</param>
		/// <returns>Null if document is empty</returns>
		Task<MobileDataByteX> GetMobileDataByteDocument(long docNum);

		/// <summary>
		/// The patient and practice signatures are sent together, as strings, for one treatment
		/// plan.
		/// </summary>
		Task SubmitTreatmentPlanSignature(long treatPlanNum, string signaturePatient, string signaturePractice);
		/// <summary>
		/// CheckinPatient wraps this call together with the other check-in steps.
		/// </summary>
		Task SetPatientFromDevice(long patNum);

		/// <summary>
		/// Retrieves a MobileDataByteX based on the string version of the raw data.
		/// </summary>
		/// <param name="rawUnlockCode">String version of byte number</param>
		/// <returns>Item to retrieve</returns>
		Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode,eActionType targetActionType);

		/// <summary>
		/// Charges a stored card identified by creditCardNum. The amount is a double.
		/// </summary>
		Task MakePaymentWithAlias(long patNum, string payNote, double amount, long creditCardNum);

		Task<AccountPaymentDataX> GetPatientPaymentAccountData(long patNum, long clinicNum);
		Task DeleteCreditCard(long patNum, long creditCardNum);
		/// <summary>
		/// Returns a URL string for the payment. saveCard asks to keep the card for later use.
		/// </summary>
		Task<string> GetHpfUrlForPayment(long patNum, string payNote, double amount, bool saveCard);
		Task<string> GetHpfUrlForCreditCardAlias(long patNum);

		/// <summary>
		/// Sends a text message to the patient with a unique code associated to the BYOD token passed in.
		/// </summary>
		Task<System.Tuple<long,string>> SendByod2FactorAuth(string byodToken);

		/// <summary>
		/// Wrapper function that wraps three different checkin functions, SetPatientFromDevice, CheckinPatient, MarkPatientInWaitingRoom.
		/// Reason: We have to wrap all three functions for BYOD as you're limited to one function call when it comes to Edge version of Android
		/// </summary>
		Task<CheckinX> CheckinPatient(long patNum, long mobileAppDeviceNum);

		/// <summary>
		/// Sets the MobileAppDeviceNum for the given TreatPlanNum.
		/// </summary>
		Task SetTreatmentPlanMobileAppDevice(long mobileAppDeviceNum,long treatmentPlanNum);

		/// <summary>
		/// Counterpart of SetTreatmentPlanMobileAppDevice for payment plans.
		/// </summary>
		Task SetPaymentPlanMobileAppDevice(long mobileAppDeviceNum, long paymentPlanNum);
		/// <summary>
		/// Sets passed payment plan as signed.
		/// </summary>
		/// <param name="planNum">planNum</param>
		/// <param name="signature">Signature of the patient</param>
		Task SignPaymentPlan(long planNum, string signature);
		/// <summary>
		/// Returns the same cache result type as IMWLogin.GetMobileCache.
		/// </summary>
		Task<MobileCacheResultX> GetEclipCache();
	}
}
