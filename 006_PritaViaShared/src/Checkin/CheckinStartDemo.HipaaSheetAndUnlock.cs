/*
 * Serves fixed check-in data with no backend behind it. GetHippaSheet builds a consent sheet, and
 * IsValidUnlockCode answers every code with one treatment-plan record. That call also starts a
 * background task that pushes a second plan through PushProcessor eight seconds later, so a caller
 * sees one plan at once and another arriving later. GetMobileDataBytes returns the stored plan
 * bytes that match these record numbers. The device and signature methods do nothing.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using WeldaNex.WebTypes;
using System.Collections.Generic;

namespace PritaVia.Shared.Checkin
{
    public partial class CheckinStartDemo : DemoAbs, ICheckinStart, IInjectionWeb, IInjection
    {
        /// <summary>
        /// Builds the sheet in memory. A patNum of 0 is replaced with 500, so a call with 0 yields
        /// PatNum 500, while 42 stays 42.
        /// </summary>
        private RenneRen.SheetX GetHippaSheet(int sheetId, long patNum, string sheetDesc)
		{
			var x = new RenneRen.SheetX() { ClinicNum = 0, PatNum = (patNum == 0) ? 500 : patNum, Description = sheetDesc, SheetDefNum = sheetId };

			var list = new List<RenneRen.SheetFieldAbs>();

			list.Add(new SheetFieldHeader { UiLabel = "HIPPA" });
			list.Add(new SheetFieldTextBox { UiLabel = "Last Name", FieldName = "LName", IsRequired = true });
			list.Add(new SheetFieldTextBox { UiLabel = "First Name", FieldName = "FName", IsRequired = true });
			list.Add(new SheetFieldTextBox { UiLabel = "Birthdate", FieldName = "Birthdate", IsRequired = true });

			// The date is fixed when the sheet is built and uses the current culture's short date
			// format.
			list.Add(new SheetFieldStaticText { FieldValue = "Date: " + DateTime.Today.ToShortDateString() });
			list.Add(new SheetFieldStaticText { FieldValue = "I have had full opportunity to read and consider the contents of the Notice of Privacy Practices. I understand that I am giving my permission to your use and disclosure of my protected health information in order to carry out treatment, payment activities, and healthcare operations. I also understand that I have the right to revoke permission.\n" });
			list.Add(new SheetFieldSignatureBox { UiLabel = "Signature", IsRequired = true });
			x.ListSheetFields = list;
            return x;
		}
        public async Task ClearPatientFromDevice() { }
        public async Task SubmitTreatmentPlanSignature(long treat, string signaturePatient, string signaturePractice) { }
        /// <summary>
        /// Holds today's date at midnight, the same value as DateTime.Today when the instance is
        /// created.
        /// </summary>
        private DateTime _birthdateSuccess = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);

        public async Task SetPatientFromDevice(long patNum)
        {
        }

        public async Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode)
        {
            // Delays
            long patNum = 1;
            // The delayed push is not awaited, so this method returns its record straight away.
            TaskEx.FireAndForget(async () =>
            {
                await Task.Delay(8000);
                var act = new PushNotificationAction();
                long docNum = 2;
                long treatPlanNum = 2;
                // Keys are ordered document number, patient number, then treatment plan number;
                // the document and the treatment plan here are both 2.
                act.ListPrimaryKeys = new List<long>() { docNum, patNum, treatPlanNum };
                // Tags carry the plan title, a flag string and today's ticks.
                act.ListTags = new List<string>() { "Treatment Plan 2", "false", DateTime.Today.Ticks.ToString() };
                await PushProcessor.Inst.HandleTreatmentPlan(act, null);
            });

            // Joined with "###", this gives "Treatment Plan 1###1###false###" followed by the
            // ticks. It is then UTF-8 encoded as base64 into the tag.
            var unlockCodes = new List<string>() { "Treatment Plan 1", 1.ToString(), "false", DateTime.Today.Ticks.ToString() };

            return new MobileDataByteX()
            {
                MobileDataByteNum = 1,
                RawBase64Tag = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(string.Join("###", unlockCodes))),
                RawBase64Data = _base64TP,
                PatNum = patNum,
                ActionType = eActionType.Treatplans,
            };
        }

        public async Task<byte[]> GetMobileDataBytes(long mobileDataByteNum)
        {
            // Record 2 selects the second plan. Any other number, including 1, returns the first
            // plan.
            return (mobileDataByteNum == 2 ? Convert.FromBase64String(_base64TP2) : Convert.FromBase64String(_base64TP));
        }
    }
}
