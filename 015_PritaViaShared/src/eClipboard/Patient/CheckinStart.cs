/*
 * Gives the patient check-in screens a single object for their server work: loading the check-in
 * for a patient found by name and birthdate, marking them in the waiting room, submitting sheets,
 * signatures and photos, and handling payments and saved cards. Apart from GetHelpText, each
 * method hands its arguments straight to a static DTO class method and returns that call's result
 * unchanged. Several calls also send the device number stored in MasterVM.ValidationResult, so
 * that validation result must be set before they run. No state is kept between calls.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace PritaVia.Shared.eClipboard.Patient {
	public class CheckinStart : ICheckinStart{
		/// <summary>
		/// Picks the prompt for the field still being asked for; every text starts with
		/// Environment.NewLine so it can be appended below other text, and any status not listed
		/// gets the prompt for all three fields.
		/// </summary>
		public string GetHelpText(CheckinStatus status) {
			switch(status) {
				case CheckinStatus.FName:
					return Environment.NewLine+"Enter your first name.";
				case CheckinStatus.LastName:
					return Environment.NewLine+"Enter your last name.";
				case CheckinStatus.Birthdate:
					return Environment.NewLine+"Enter your birthday";
				default:
					return Environment.NewLine+"Enter your first name, your last name, and your birthdate.";
			}
		}
		///<summary>Returns CheckinX which contains list of sheets, displayed treatment plans, imageCaptures for signature and payment plans for signature.</summary>
		public async Task<CheckinX> GetAppointmentsForPatient(string fName,string lName,DateTime birthdate,long patNum = 0) {
			// The current local time from DateTime.Now goes along with the lookup, and patNum is
			// passed through as given, including its default of 0.
			return await CheckinXsDto.GetCheckinForPatient_21_4_1(fName,lName,birthdate,DateTime.Now,MasterVM.ValidationResult.MobileAppDeviceNum,patNum);
		}
		public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed) {
			// The device number is not a parameter; it comes from MasterVM.ValidationResult.
			return await CheckinXsDto.MarkPatientInWaitingRoom_19_2_1(aptNum, patNum, MasterVM.ValidationResult.MobileAppDeviceNum, wasPatientPushed);
		}
		///<summary>image can be null</summary>
		public async Task SubmitCheckinInformation(long patNum,List<SheetX> listSheets,byte[] patientImage,List<TreatmentPlanX> listTreatPlans,List<ImageCaptureX> listImageCaptures, List<PaymentPlanX> listPaymentPlans) {
			await CheckinXsDto.SubmitCheckinInformation_21_3_1(patNum,listSheets,patientImage,listTreatPlans,listImageCaptures,listPaymentPlans);
		}
		public async Task<SheetX> GetSingleSheet(long patNum,long sheetNum) {
			return await SheetXsDto.GetOneSheet_19_2_1(patNum,sheetNum);
		}
		public async Task ClearPatientFromDevice() {
			// Acts on the device number from MasterVM.ValidationResult, not on a patient number.
			await MobileAppDeviceXsDto.ClearPatientFromDevice_19_2_1(MasterVM.ValidationResult.MobileAppDeviceNum);
		}
		public async Task SubmitTreatmentPlanSignature(long treatPlanNum,string signaturePatient,string signaturePractice) {
			await TreatmentPlanXsDto.SignTreatmentPlan_19_4_1(treatPlanNum,signaturePatient,signaturePractice);
		}
		public async Task SetPatientFromDevice(long patNum) {
			// Links the given patient to this device, using the device number from
			// MasterVM.ValidationResult.
			await MobileAppDeviceXsDto.SetPatientFromDevice_19_4_1(MasterVM.ValidationResult.MobileAppDeviceNum,patNum);
		}
		public async Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode,eActionType targetActionType) {
			// The raw code and the wanted action type are both passed on unchanged; checking the
			// code is left to the DTO.
			return await MobileDataByteXsDto.IsValidUnlockCode_20_1_1(rawUnlockCode,targetActionType);
		}
		public async Task<byte[]> GetMobileDataBytes(long mobileDataByteNum) {
			return await MobileDataByteXsDto.GetMobileDataBytes_19_4_1(mobileDataByteNum);
		}
		public async Task MakePaymentWithAlias(long patNum,string payNote,double amount,long creditCardNum) {
			await PaymentXsDto.MakePaymentWithAlias_20_1_1(patNum,payNote,amount,creditCardNum);
		}
		public async Task<MobileDataByteX> GetMobileDataByteDocument(long docNum) {
			return await MobileDataByteXsDto.GetDocumentDataByteX_20_1_1(docNum);
		}
		public async Task<AccountPaymentDataX> GetPatientPaymentAccountData(long patNum,long clinicNum) {
			return await AccountPaymentDataXsDto.GetAccountPaymentData_20_1_1(patNum,clinicNum);
		}
		public async Task DeleteCreditCard(long patNum,long creditCardNum) {
			await PaymentXsDto.DeleteCreditCard_20_1_1(patNum,creditCardNum);
		}
		public async Task<string> GetHpfUrlForPayment(long patNum,string payNote,double amount,bool saveCard) {
			// Returns a URL string produced by the DTO for the given payment amount and note;
			// saveCard is passed through.
			return await PaymentXsDto.GetHpfUrlForPayment_21_4_1(patNum,payNote,amount,saveCard);
		}
		public async Task<string> GetHpfUrlForCreditCardAlias(long patNum) {
			return await PaymentXsDto.GetHpfUrlForCreditCardAlias_20_1_1(patNum);
		}
		public async Task<Tuple<long,string>> SendByod2FactorAuth(string byodToken) {
			// Returns the DTO's pair as is.
			return await SmsXsDto.SendByod2FactorAuth_20_3_1(byodToken);
		}
		public async Task<CheckinX> CheckinPatient(long patNum,long mobileAppDeviceNum) {
			// Unlike GetAppointmentsForPatient, the device number here comes from the caller.
			return await CheckinXsDto.GetCheckinForPatientBYOD_21_2_1(patNum,mobileAppDeviceNum);
		}
		public async Task SetTreatmentPlanMobileAppDevice(long mobileAppDeviceNum,long treatmentPlanNum) {
			await TreatmentPlanXsDto.SetTreatmentPlanMobileAppDevice_21_2_1(mobileAppDeviceNum,treatmentPlanNum);
		}
		/// <summary>
		/// Not async: the DTO's task is returned directly, so an exception thrown while building
		/// the request reaches the caller at once rather than through the task.
		/// </summary>
		public Task<MobileCacheResultX> GetEclipCache() {
			//Clear our last signal times so we load every type of cached signal for the phone
			var listSignalTypes = eClipCacheManager.Inst.GetLastSignalTimes().Select(x => new Tuple<SignalType, DateTime>(x.Item1, DateTime.MinValue)).ToList();
			return SignalXsDto.GetSignalsForDevice_19_3_1(new SignalRequestX() { ListSignalTypes = listSignalTypes, ListClinicNums = null, UserNum = 0 });
		}
		public async Task SignPaymentPlan(long planNum,string signature) {
			await PaymentPlanXsDto.SignPaymentPlan_21_3_1(planNum,signature);
		}
		public async Task SetPaymentPlanMobileAppDevice(long mobileAppDeviceNum,long planNum) {
			await PaymentPlanXsDto.SetPaymentPlanMobileAppDevice_21_3_1(mobileAppDeviceNum,planNum);
		}
	}
}
