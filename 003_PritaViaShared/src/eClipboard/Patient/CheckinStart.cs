/*
 * Serves the patient check-in flow on the device. It supplies help text for each check-in step and
 * passes each check-in, sheet, payment, treatment plan and payment plan request straight through
 * to static DTO calls, returning their results unchanged. Several calls identify the device by
 * MasterVM.ValidationResult.MobileAppDeviceNum, so that validation result has to be set before
 * they run. SetPatientFromDevice and ClearPatientFromDevice keep PreferenceXamCache.Inst.CurPatNum
 * in step with the patient assigned on the server, and they write the local value first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient
{
	public class CheckinStart : ICheckinStart
	{
		/// <summary>
		/// Each text starts with Environment.NewLine so it begins on a new line when appended to
		/// other text; for example, CheckinStatus.Birthday yields a newline followed by "Enter your
		/// birthday". Any status without its own case gets the combined prompt for all three
		/// fields.
		/// </summary>
		public string GetHelpText(CheckinStatus status)
		{
			switch (status)
			{
				case CheckinStatus.FirstName:
					return Environment.NewLine + "Enter your first name.";
				case CheckinStatus.LastName:
					return Environment.NewLine + "Enter your last name.";
				case CheckinStatus.Birthday:
					return Environment.NewLine + "Enter your birthday";
				default:
					return Environment.NewLine + "Enter your first name, your last name, and your birthdate.";
			}
		}

		#region GET
		#region CHECK_IN
		/// <summary>
		/// Sends the device's local DateTime.Now along with the name and birthdate; patNum defaults
		/// to 0 when the caller has no patient number.
		/// </summary>
		public async Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, DateTime birthdate, long patNum = 0L)
		{
			return await CheckinXsDto.GetCheckinForPatient_21_4_1(fName, lName, birthdate, DateTime.Now, MasterVM.ValidationResult.MobileAppDeviceNum, patNum);
		}
		#endregion

		#region GET SHEETS
		public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed)
		{
			return await CheckinXsDto.MarkPatientInWaitingRoom_19_2_1(aptNum, patNum, MasterVM.ValidationResult.MobileAppDeviceNum, wasPatientPushed);
		}
		#endregion

		#endregion

		#region POST
		#region CHECK_IN
		public async Task SubmitCheckinInformation(long patNum, List<SheetX> listSheets, byte[] patientImage, List<TreatmentPlanX> listTreatPlans, List<ImageCaptureX> listImageCaptures, List<PaymentPlanX> listPaymentPlans)
		{
			await CheckinXsDto.SubmitCheckinInformation_21_3_1(patNum, listSheets, patientImage, listTreatPlans, listImageCaptures, listPaymentPlans);
		}
		#endregion

		#region SHEETS
		public async Task<SheetX> GetSingleSheet(long patNum, long sheetNum)
		{
			return await SheetXsDto.GetOneSheet_19_2_1(patNum, sheetNum);
		}

		public async Task<string> GetPdfForSheet(long sheetNum)
		{
			return await SheetXsDto.GetPdfForSheet_22_3_1(sheetNum);
		}

		public async Task UpdateSheet(long patNum, SheetX sheet)
		{
			await SheetXsDto.UpdateSheet_22_3_1(patNum, sheet);
		}
		#endregion
		#region CLEARING
		/// <summary>
		/// The local patient number is reset to 0 before the server call, so if that call fails the
		/// device has already forgotten the patient locally.
		/// </summary>
		public async Task ClearPatientFromDevice()
		{
			PreferenceXamCache.Inst.CurPatNum = 0;
			await MobileAppDeviceXsDto.ClearPatientFromDevice_19_2_1(MasterVM.ValidationResult.MobileAppDeviceNum);
		}

		//post since this is a C->S change only
		public async Task SubmitTreatmentPlanSignature(long treatPlanNum, string signaturePatient, string signaturePractice)
		{
			await TreatmentPlanXsDto.SignTreatmentPlan_19_4_1(treatPlanNum, signaturePatient, signaturePractice);
		}
		#endregion
		#region SETTING
		/// <summary>
		/// Mirrors ClearPatientFromDevice: the cached patient number is written before the server
		/// call, so a failed call still leaves the new number stored locally.
		/// </summary>
		public async Task SetPatientFromDevice(long patNum)
		{
			PreferenceXamCache.Inst.CurPatNum = patNum;
			await MobileAppDeviceXsDto.SetPatientFromDevice_19_4_1(MasterVM.ValidationResult.MobileAppDeviceNum, patNum);
		}

		public async Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode, eActionType targetActionType)
		{
			return await MobileDataByteXsDto.IsValidUnlockCode_20_1_1(rawUnlockCode, targetActionType);
		}
		#endregion
		#endregion
		#region PAYMENT
		public async Task<byte[]> GetMobileDataBytes(long mobileDataByteNum)
		{
			return await MobileDataByteXsDto.GetMobileDataBytes_19_4_1(mobileDataByteNum);
		}

		/// <summary>
		/// The amount is a double passed through unchanged; no rounding or range check happens
		/// here.
		/// </summary>
		public async Task MakePaymentWithAlias(long patNum, string payNote, double amount, long creditCardNum)
		{
			await PaymentXsDto.MakePaymentWithAlias_20_1_1(patNum, payNote, amount, creditCardNum);
		}

		public async Task<MobileDataByteX> GetMobileDataByteDocument(long docNum)
		{
			return await MobileDataByteXsDto.GetDocumentDataByteX_20_1_1(docNum);
		}

		public async Task<AccountPaymentDataX> GetPatientPaymentAccountData(long patNum, long clinicNum)
		{
			return await AccountPaymentDataXsDto.GetAccountPaymentData_20_1_1(patNum, clinicNum);
		}

		public async Task DeleteCreditCard(long patNum, long creditCardNum)
		{
			await PaymentXsDto.DeleteCreditCard_20_1_1(patNum, creditCardNum);
		}

		public async Task<string> GetHpfUrlForPayment(long patNum, string payNote, double amount, bool saveCard)
		{
			return await PaymentXsDto.GetHpfUrlForPayment_21_4_1(patNum, payNote, amount, saveCard);
		}

		public async Task<string> GetHpfUrlForCreditCardAlias(long patNum)
		{
			return await PaymentXsDto.GetHpfUrlForCreditCardAlias_20_1_1(patNum);
		}
		#endregion PAYMENT

		#region Essentials BYOD
		public async Task<Tuple<long, string>> SendByod2FactorAuth(string byodToken)
		{
			return await SmsXsDto.SendByod2FactorAuth_20_3_1(byodToken);
		}

		/// <summary>
		/// Unlike GetAppointmentsForPatient, this takes the device number from the caller instead
		/// of the shared validation result.
		/// </summary>
		public async Task<CheckinX> CheckinPatient(long patNum, long mobileAppDeviceNum)
		{
			return await CheckinXsDto.GetCheckinForPatientBYOD_21_2_1(patNum, mobileAppDeviceNum);
		}

		public async Task SetTreatmentPlanMobileAppDevice(long mobileAppDeviceNum, long treatmentPlanNum)
		{
			await TreatmentPlanXsDto.SetTreatmentPlanMobileAppDevice_21_2_1(mobileAppDeviceNum, treatmentPlanNum);
		}

		#endregion EssentialsBYOD

		/// <summary>
		/// Pairs every signal type known to the eClipboard cache manager with DateTime.MinValue, so
		/// the stored last-signal times are dropped, and requests them with no clinic list and user
		/// number 0. The task is returned without being awaited, so any failure surfaces where the
		/// caller awaits it.
		/// </summary>
		public Task<MobileCacheResultX> GetEclipCache()
		{
			List<Tuple<SignalType, DateTime>> signalTypes = CacheManagerAbs<eClipCacheManager>.Inst.GetLastSignalTimes().Select(x => new Tuple<SignalType, DateTime>(x.Item1, DateTime.MinValue)).ToList();
			return SignalXsDto.GetSignalsForDevice_19_3_1(new SignalRequestX()
			{
				ListSignalTypes = signalTypes,
				ListClinicNums = null,
				UserNum = 0
			});
		}

		#region PaymentPlan
		public async Task SignPaymentPlan(long planNum, string signature)
		{
			await PaymentPlanXsDto.SignPaymentPlan_21_3_1(planNum, signature);
		}
		public async Task SetPaymentPlanMobileAppDevice(long mobileAppDeviceNum, long planNum)
		{
			await PaymentPlanXsDto.SetPaymentPlanMobileAppDevice_21_3_1(mobileAppDeviceNum, planNum);
		}
		#endregion

		public async Task<List<SheetX>> GetSheetsForKiosk(long aptNum, long patNum)
		{
			return await CheckinXsDto.GetSheetsForKiosk_22_2_0(aptNum, patNum);
		}
	}
}
