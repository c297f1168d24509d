/*
 * Serves the ICheckinStart patient check-in and account calls from fixed in-memory data. Payments,
 * statements and credit cards are built on first request and kept in instance fields, and later
 * calls return or edit them, so the order of calls changes what each call returns.
 * GetPatientPaymentAccountData gets the pay splits first and passes their PayNums into the payment
 * list. An unlock code for treatment plans also schedules a second treatment plan push eight
 * seconds later, and GetMobileDataBytes returns that plan's document for number 2. GetEclipCache
 * supplies the definition and provider lists that the cache manager loads at start.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using WeldaNex.WebTypes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Patient
{
	public partial class CheckinStartDemo : DemoAbs, ICheckinStart
	{
		/// <summary>
		/// Today's date at midnight, the same value as DateTime.Today. CheckinPatient uses it with
		/// the success first and last names to find the appointment.
		/// </summary>
		private System.DateTime _birthdateSuccess = new System.DateTime (System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.Today.Day);
		/// <summary>
		/// One generator shared by the random payment amounts and dates, so calls on the same
		/// instance draw different values.
		/// </summary>
		private System.Random _rand = new System.Random ();

		#region Methods
		/// <summary>
		/// Filled by the first GetPaymentsForPayNums call and appended to by MakePaymentWithAlias.
		/// While it is non-empty, GetPaymentsForPayNums returns it as it is.
		/// </summary>
		private List<PaymentX> _listPaymentsMade = new List<PaymentX> ();
		/// <summary>
		/// Built once by GetPatStatements and returned unchanged afterwards, whatever patNum later
		/// calls pass.
		/// </summary>
		private List<StatementX> _listStatementXs = new List<StatementX> ();
		/// <summary>
		/// Built once per instance with sheet def 0 and patNum 500. GetSheetsForKiosk hands out
		/// these same objects on every call, so changes made to them carry over between calls.
		/// </summary>
		private SheetX _patInfoSheet = GetPatientInfoSheet (0, 500L, "Patient Info");
		private SheetX _medicalHistorySheet = GetMedHistSheet (0, 500L, "Medical History");
		private SheetX _hippaSheet = GetHippaSheet (0, 500L, "HIPAA");

		/// <summary>
		/// Counterpart of SetPatientFromDevice. Both methods only write
		/// PreferenceXamCache.Inst.CurPatNum.
		/// </summary>
		public async Task ClearPatientFromDevice () {
			PreferenceXamCache.Inst.CurPatNum = 0;
		}

		public async Task SubmitTreatmentPlanSignature (long treat, string signaturePatient, string signaturePractice) {

		}

		public async Task SetPatientFromDevice (long patNum) {
			PreferenceXamCache.Inst.CurPatNum = patNum;
		}

		/// <summary>
		/// The patient is always 1 here, whatever unlock code is given. Only treatment plans,
		/// payments and statements give a result. Every other action type returns null.
		/// </summary>
		public async Task<MobileDataByteX> IsValidUnlockCode (string rawUnlockCode, eActionType targetActionType) {
			var patNum = 1;
			switch (targetActionType)
			{
				case eActionType.TreatPlans:
					// Runs detached, so the unlock result returns at once. Eight seconds later a
					// second treatment plan arrives through PushProcessor with keys
					// mobileDataByteNum 2, patNum 1 and treatPlanNum 2, and GetMobileDataBytes(2)
					// serves its document.
					TaskEx.FireAndForget (async () => {
						await Task.Delay (8000);
						long mobileDataByteNum = 2;
						long treatPlanNum = 2;
						await PushProcessor.Inst.HandleTreatmentPlan (new PushNotificationAction { ListTags = new List<string> { "Treatment Plan 2", "false", DateTime.Today.Ticks.ToString () }, ListPrimaryKeys = new List<long> { mobileDataByteNum, patNum, treatPlanNum } }, null);
					});
					// The tag is the four strings joined by ###, encoded as UTF-8 and then as
					// base64. Decoded, it reads Treatment Plan 1###1###false### followed by the
					// ticks of today at midnight.
					var listTags = new List<string> { "Treatment Plan 1", "1", "false", DateTime.Today.Ticks.ToString () };
					return new MobileDataByteX { MobileDataByteNum = 1, RawBase64Tag = Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (string.Join ("###", listTags))), RawBase64Data = _base64TP, PatNum = patNum, ActionType = targetActionType };
				case eActionType.Payment:
				case eActionType.Statements:
					// Payment and statement codes carry no tag or document data, only the record
					// number, the patient and the action type.
					return new MobileDataByteX {  MobileDataByteNum = 1, PatNum = patNum, ActionType = targetActionType };
				case eActionType.None:
				case eActionType.PatientPortal:
				case eActionType.Other:
				case eActionType.OpenHtmlBody:
				case eActionType.Simple2FactorAuth:
				default:
					return null;
			}
		}

		public async Task<byte[]> GetMobileDataBytes (long mobileDataByteNum) {
			// Only 2 selects the second treatment plan document. 1 and any other number, including
			// 0 or a negative, fall back to the first.
			switch (mobileDataByteNum)
			{
				case 2:
					return Convert.FromBase64String (_base64TP2);
				case 1:
				default:
					return Convert.FromBase64String (_base64TP);
			}
		}

		/// <summary>
		/// Builds a guarantor with the given patNum and a second patient with patNum + 1. It then
		/// returns five splits under PayNums 1, 1, 2, 3, 3, varying which of the two is payor and
		/// which is split patient.
		/// </summary>
		public async Task<List<PaySplitX>> GetPatientPaySplits (long patNum) {
			var patGuar = new PatientX { PatNum = patNum, FName = _fNameSuccess, LName = _lNameSuccess };
			var patSplit = new PatientX { PatNum = (patNum + 1), FName = "Eric", LName = _lNameSuccess };

			await Delay ();
			return new List<PaySplitX> {
				new PaySplitX
				{
					PatGuranatorDisplayName = patGuar.DisplayFullName,
					PatPayorDisplayName = patGuar.DisplayFullName,
					PatSplitDisplayName = patGuar.DisplayFullName,
					PayNum = 1
				},
				new PaySplitX
				{
					PatGuranatorDisplayName = patGuar.DisplayFullName,
					PatPayorDisplayName = patGuar.DisplayFullName,
					PatSplitDisplayName = patSplit.DisplayFullName,
					PayNum = 1
				},
				new PaySplitX
				{
					PatGuranatorDisplayName = patGuar.DisplayFullName,
					PatPayorDisplayName = patSplit.DisplayFullName,
					PatSplitDisplayName = patSplit.DisplayFullName,
					PayNum = 2
				},
				new PaySplitX
				{
					PatGuranatorDisplayName = patGuar.DisplayFullName,
					PatPayorDisplayName = patGuar.DisplayFullName,
					PatSplitDisplayName = patSplit.DisplayFullName,
					PayNum = 3
				},
				new PaySplitX
				{
					PatGuranatorDisplayName = patGuar.DisplayFullName,
					PatPayorDisplayName = patGuar.DisplayFullName,
					PatSplitDisplayName = patGuar.DisplayFullName,
					PayNum = 3
				}
			};
		}

		public async Task<List<PaymentX>> GetPaymentsForPayNums (List<long> listPayNums) {
			// After the first call, listPayNums is ignored and the stored list comes back in
			// insertion order, including any payment MakePaymentWithAlias added. If that method
			// ran first, only its payment comes back.
			if (!_listPaymentsMade.IsNullOrEmpty ()) return _listPaymentsMade;

			string input = "0123456789";

			System.Func<double> randomAmt = () =>
			{
				// Three random digits, each 0 to 9, parsed as a whole number. For example 0, 4 and
				// 7 give "047", which parses to 47, so amounts range from 0 to 999.
				var finalString = new String (Enumerable.Range (0, 3).Select (x => input[_rand.Next (0, input.Length)]).ToArray ());
				return double.Parse (finalString);
			};

			System.Func<System.DateTime> getRandDate = () =>
			{
				// Random.Next(1, 31) yields 1 to 30, so dates fall between 30 days and 1 day
				// before today.
				return System.DateTime.Today.AddDays (-_rand.Next (1, 31));
			};

			await Delay ();
			// Distinct drops repeated PayNums. The splits' PayNums 1, 1, 2, 3, 3 therefore yield
			// three payments.
			_listPaymentsMade = listPayNums.Distinct ().Select (payNum => new PaymentX { PayNum = payNum, PatNamePayor = _fNameSuccess, PayAmt = randomAmt (), PayDate = getRandDate (), PayMethod = "Credit Card" }).ToList ();

			// Only this first build returns a copy sorted newest first. The field itself keeps
			// insertion order.
			return _listPaymentsMade.OrderByDescending (x => x.PayDate).ToList ();
		}

		public async Task<List<StatementX>> GetPatStatements (long patNum) {
			// The Delay here runs before the cache check, so calls that hit the cache also wait.
			await Delay ();
			System.DateTime GetRandDate () => System.DateTime.Today.AddDays (-_rand.Next (1, 31));
			if (!(_listStatementXs.IsNullOrEmpty ())) return _listStatementXs;

			// In each statement BalanceEst equals BalTotal minus InsEst. For example, 100.0 - 75 =
			// 25.0 and 503.25 - 375.75 = 127.5.
			_listStatementXs = new List<StatementX> {
				new StatementX {PatNum = patNum, BalTotal = 100.0, InsEst = 75, BalanceEst = 25.0, DateSent = GetRandDate () },
				new StatementX {PatNum = patNum, BalTotal = 55.75, InsEst = 43.25, BalanceEst = 12.5, DateSent = GetRandDate ()},
				new StatementX {PatNum = patNum, BalTotal = 503.25, InsEst = 375.75, BalanceEst = 127.5, DateSent = GetRandDate ()},
			};
			return _listStatementXs;
		}


		public async Task MakePaymentWithAlias (long patNum, string payNote, double amount, long creditCardNum) {
			await Delay ();
			// Every payment made here gets PayNum 3 and the current time, whatever card or note is
			// passed. It appears in the next GetPaymentsForPayNums result because that list is now
			// non-empty.
			_listPaymentsMade.Add (new PaymentX { PayNum = 3, PatNamePayor = _fNameSuccess, PayAmt = amount, PayDate = DateTime.Now, PayMethod = "Credit Card" });
		}

		public async Task<List<XChargeCreditCardX>> GetPatientCreditCards (long patNum) {
			await Delay ();
			// The cards are built once. After DeleteCreditCard removes all three, the list is
			// empty and the next call rebuilds the full set.
			if (!_listCreditCards.IsNullOrEmpty ()) return _listCreditCards;

			_listCreditCards = new List<XChargeCreditCardX> {
				new XChargeCreditCardX{ CCNumberMasked = "XXXX-XX-XX-1111", PatNum = patNum, CreditCardNum = 1 },
				new XChargeCreditCardX{ CCNumberMasked = "XXXX-XX-XX-2222", PatNum = patNum, CreditCardNum = 2 },
				new XChargeCreditCardX{ CCNumberMasked = "XXXX-XX-XX-3333", PatNum = patNum, CreditCardNum = 3 },
			};
			return _listCreditCards;
		}

		/// <summary>
		/// Returns the same document as the treatment plan unlock result, with the tag text
		/// Treatment Plan. docNum is ignored and ActionType keeps its default.
		/// </summary>
		public async Task<MobileDataByteX> GetMobileDataByteDocument (long docNum) {
			var listTags = new List<string> {
					"Treatment Plan", "1", "false", DateTime.Today.Ticks.ToString ()
				};
			return new MobileDataByteX { MobileDataByteNum = 1, RawBase64Tag = Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (string.Join ("###", listTags))), RawBase64Data = _base64TP, PatNum = 1 };
		}

		public async Task<AccountPaymentDataX> GetPatientPaymentAccountData (long patNum, long clinicNum) {
			await Delay ();
			// The splits are fetched first because their PayNums decide which payments are built.
			// The awaits below then run one after another, each with its own Delay.
			var listPaySplitXs = await GetPatientPaySplits (patNum);
			return new AccountPaymentDataX {
				IsPaymentAllowed = true,
				ListCreditCardXs = await GetPatientCreditCards (patNum),
				ListPaymentXs = await GetPaymentsForPayNums (listPaySplitXs.Select (x => x.PayNum).ToList ()),
				ListPaySplitXs = listPaySplitXs,
				ListStatementXs = await GetPatStatements (patNum),
			};
		}

		public async Task DeleteCreditCard (long patNum, long creditCardNum) {
			// Removes every card with the matching number. A number with no match leaves the list
			// unchanged.
			_listCreditCards.RemoveAll (x => x.CreditCardNum == creditCardNum);
		}

		public async Task<string> GetHpfUrlForPayment (long patNum, string payNote, double amount, bool saveCard) {
			return "";
		}

		public async Task<string> GetHpfUrlForCreditCardAlias (long patNum) {
			return "";
		}

		public Task<Tuple<long, string>> SendByod2FactorAuth (string byodToken) {
			// Returns an already completed task, so callers get the pair without waiting. The
			// values are the same for every token.
			return Task.FromResult (Tuple.Create (1L, ("12345")));
		}

		public async Task<CheckinX> CheckinPatient (long patNum, long mobileAppDeviceNum) {
			// patNum and mobileAppDeviceNum are not used. The appointment is looked up with the
			// fixed success name and birthdate, and its appointment and patient numbers then pick
			// the sheets, so this lookup must come first.
			var checkin = await GetAppointmentsForPatient (_fNameSuccess, _lNameSuccess, _birthdateSuccess);
			checkin.Sheets = await MarkPatientInWaitingRoom (checkin.CurAppointment.AptNum, checkin.Patient.PatNum, false);
			return checkin;
		}

		public async Task SetTreatmentPlanMobileAppDevice (long mobileAppDeviceNum, long treatPlanNum) {
		}

		public async Task<MobileCacheResultX> GetEclipCache () {
			return new MobileCacheResultX {
				ListSignalXs = new List<SignalX> {
					new SignalX {
						// Each signal has no primary keys. The models travel in ListTags, which
						// eClipCacheManager passes to its definition and provider caches at start.
						ListPrimaryKeys = new List<long> (),
						ListTags = MakeDefs ().Cast<XamModel>().ToList (),
						SignalType = SignalType.Defs,
						TimeRefreshed = System.DateTime.Now
					},
					new SignalX {
						ListPrimaryKeys = new List<long> (),
						ListTags = MakeProvs ().Cast<XamModel>().ToList (),
						SignalType = SignalType.Providers,
						TimeRefreshed = System.DateTime.Now
					},
				}
			};
		}

		/// <summary>
		/// ProvNum runs from 1 to 3. Colors are stored as ARGB integers, and the third provider has
		/// an empty preferred name.
		/// </summary>
		private List<ProviderX> MakeProvs () {
			return new List<ProviderX> {
				new ProviderX { FName = "Jacob", LName = "Martin", Abbreviation = "JMAR", PreferredName = "Martin DDS", ProvNum = 1, ProvColor = Color.Red.ToArgb ()},
				new ProviderX { FName = "Thomas", LName = "Sanchez", Abbreviation = "SANCH", PreferredName = "Sanchez DMD", ProvNum = 2, ProvColor = Color.Blue.ToArgb ()},
				new ProviderX { FName = "Rick", LName = "Roloff", Abbreviation = "RROLL", PreferredName = "", ProvNum = 3, ProvColor = Color.Orange.ToArgb ()},
			};
		}

		private static List<DefX> MakeDefs () {
			// DefNum comes from index++, so the 17 definitions get 1 to 17 in list order.
			// ItemOrder is set by hand within each category, so Unconfirmed has DefNum 2 but
			// ItemOrder 1. The two N/A entries differ only in DefNum (11 and 14) and ItemOrder.
			var index = 1L;
			return new List<DefX> {
				new DefX{ DefNum = index++, ItemName = "Confirmed", Category = DefCat.ApptConfirmed, ItemColor = Color.Red.ToArgb(), ItemOrder = 2 },
				new DefX{ DefNum = index++, ItemName = "Unconfirmed", Category = DefCat.ApptConfirmed, ItemColor = Color.Blue.ToArgb(), ItemOrder = 1 },
				new DefX{ DefNum = index++, ItemName = "Called", Category = DefCat.ApptConfirmed, ItemColor = Color.Purple.ToArgb(), ItemOrder = 3 },
				new DefX{ DefNum = index++, ItemName = "Practice Open", Category = DefCat.ScheduleColor, ItemColor = Color.White.ToArgb(), ItemOrder = 1 },
				new DefX{ DefNum = index++, ItemName = "Practice Closed", Category = DefCat.ScheduleColor, ItemColor = Color.LightGray.ToArgb(), ItemOrder = 2 },
				new DefX{ DefNum = index++, ItemName = "Appointment Complete-Background", Category = DefCat.ScheduleColor, ItemColor = Color.Gray.ToArgb(), ItemOrder = 3 },
				new DefX{ DefNum = index++, ItemName = "Holiday", Category = DefCat.ScheduleColor, ItemColor = Color.Salmon.ToArgb(), ItemOrder = 4 },
				new DefX{ DefNum = index++, ItemName = "Blockout Text", Category = DefCat.ScheduleColor, ItemColor = Color.Black.ToArgb(), ItemOrder = 5 },
				new DefX{ DefNum = index++, ItemName = "Patient Note Background", Category = DefCat.ScheduleColor, ItemColor = Color.Yellow.ToArgb(), ItemOrder = 6 },
				new DefX{ DefNum = index++, ItemName = "Completed Pt. Note Background", Category = DefCat.ScheduleColor, ItemColor = Color.Gray.ToArgb(), ItemOrder = 7 },
				new DefX{ DefNum = index++, ItemName = "N/A", Category = DefCat.PerioSequenceType, ItemColor = Color.Gray.ToArgb(), ItemOrder = 1 },
				new DefX{ DefNum = index++, ItemName = "Bleeding", Category = DefCat.PerioSequenceType, ItemColor = Color.Red.ToArgb(), ItemOrder = 2 },
				new DefX{ DefNum = index++, ItemName = "Suppuration", Category = DefCat.PerioSequenceType, ItemColor = Color.Gray.ToArgb(), ItemOrder = 3 },
				new DefX{ DefNum = index++, ItemName = "N/A", Category = DefCat.PerioSequenceType, ItemColor = Color.Gray.ToArgb(), ItemOrder = 4 },
				new DefX{ DefNum = index++, ItemName = "Plaque", Category = DefCat.PerioSequenceType, ItemColor = Color.Gray.ToArgb(), ItemOrder = 5 },
				new DefX{ DefNum = index++, ItemName = "Calculus", Category = DefCat.PerioSequenceType, ItemColor = Color.Gray.ToArgb(), ItemOrder = 6 },
				new DefX{ DefNum = index++, ItemName = "Documents", Category = DefCat.ImageCats, ItemColor = Color.Gray.ToArgb(), ItemOrder = 1 },
			};
		}

		public async Task SignPaymentPlan (long planNum, string signature) {

		}

		public async Task SetPaymentPlanMobileAppDevice (long mobileAppDeviceNum, long planNum) {

		}

		public async Task<string> GetPdfForSheet (long sheetNum) {
			return "";
		}

		public async Task UpdateSheet (long patNum, SheetX sheet) {

		}

		public async Task<List<SheetX>> GetSheetsForKiosk (long aptNum, long patNum) {
			await Delay ();
			// The first and third entries are the shared field sheets. The middle one is built
			// fresh on each call under PATNUM, and aptNum and patNum do not change the result.
			var ret = new List<SheetX> {
				_patInfoSheet,
				GetPatientInfoSheet (0, PATNUM, "Additional Patient Info"),
				_hippaSheet
			};
			return ret;
		}
		#endregion

		#region Static Methods
		private static SheetX GetHippaSheet (int sheetId, long patNum, string sheetDesc) {
			// SheetNum is a fresh draw of 0 to 999 from a new Random on each call, and patNum 0 is
			// replaced by PATNUM. The date text is fixed when the sheet is built, so _hippaSheet
			// shows the day the instance was created.
			var sheet = new SheetX {
				SheetNum = new System.Random().Next(0, 1000),
				PatNum = patNum == 0 ? PATNUM : patNum,
				ClinicNum = 0,
				Description = sheetDesc,
				SheetDefNum = sheetId,
				ListSheetFields = new List<SheetFieldAbs> {
					new SheetFieldHeader {UiLabel = "HIPPA"},
					new SheetFieldTextBox {UiLabel = "Last Name",FieldName="LName", IsRequired = true},
					new SheetFieldTextBox {UiLabel = "First Name", FieldName = "FName", IsRequired = true},
					new SheetFieldTextBox {UiLabel = "Birthdate", FieldName ="Birthdate", IsRequired = true},
					new SheetFieldStaticText {FieldValue = "Date: " + DateTime.Today.ToShortDateString ()},
					new SheetFieldStaticText { FieldValue = "I have had full opportunity to read and consider the contents of the Notice of Privacy Practices. I understand that I am giving my permission to your use and disclosure of my protected health information in order to carry out treatment, payment activities, and healthcare operations. I also understand that I have the right to revoke permission.\n"},
					new SheetFieldSignatureBox {UiLabel = "Signature", IsRequired = true},
				},
			};
			return sheet;
		}
		#endregion
	}
}
