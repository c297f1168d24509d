/*
 * Collects a payment amount, a note and a card choice for a patient in a popup, then hands them
 * back through PaymentResult. The constructor adds an "Add New Card..." entry after the caller's
 * cards and selects the first item. OkCommand checks the amount and the card. If the add-new entry
 * is chosen, it first gets a hosted payment page URL from the check-in service and opens it in a
 * web view. Both commands set Result and close the popup, so callers read PaymentResult
 * afterwards.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.Pages.Common {
	[XamPage(XamPageEnum.PatientPaymentEntry, useCache: false)]
	public class PatientPaymentEntryVM : ViewModelBase {
		public PatientPaymentValues PaymentResult {
			get {
				// PaymentResult is null for anything but Ok; otherwise it parses InputAmount
				// again, which OkCommand has already checked with TryParse before setting Ok.
				if (Result != MessageBoxResult.Ok) return null;
				return new PatientPaymentValues() {
					PaymentAmount = double.Parse(InputAmount),
					PaymentNote = PaymentNote,
					SelectedCreditCard = SelectedCreditCard,
					IsNewCard = _isNewCard
				};
			}
		}

		/// <summary>
		/// Set only in OkCommand, and only after a URL was obtained for the add-new entry.
		/// </summary>
		private bool _isNewCard;

		public XChargeCreditCardX SelectedCreditCard { get => GetBindableProperty(() => SelectedCreditCard); set => SetBindableProperty(() => SelectedCreditCard, value); }
		public long PatNum { get => GetBindableProperty(() => PatNum); set => SetBindableProperty(() => PatNum, value); }
		public string InputAmount { get => GetBindableProperty(() => InputAmount); set => SetBindableProperty(() => InputAmount, value); }
		public string PaymentNote { get => GetBindableProperty(() => PaymentNote); set => SetBindableProperty(() => PaymentNote, value); }
		public IEnumerable<XChargeCreditCardX> ListCreditCardOptions { get => GetBindableProperty(() => ListCreditCardOptions); set => SetBindableProperty(() => ListCreditCardOptions, value); }
		public bool SaveCard { get => GetBindableProperty(() => SaveCard, true); set => SetBindableProperty(() => SaveCard, value); }
		public bool HasCards { get => GetBindableProperty(() => HasCards, false); set => SetBindableProperty(() => HasCards, value); }
		/// <summary>
		/// Starts as Cancel, so PaymentResult stays null unless OkCommand runs to its end.
		/// </summary>
		public MessageBoxResult Result = MessageBoxResult.Cancel;

		public PatientPaymentEntryVM(long patNum, IEnumerable<XChargeCreditCardX> pickerCreditCardOptions) {
			PatNum = patNum;
			ListCreditCardOptions = pickerCreditCardOptions;
			// HasCards counts only the caller's cards, checked before the add-new entry is
			// appended; an empty list gives false and a picker holding just "Add New Card...".
			if (ListCreditCardOptions.Count() <= 0) {
				HasCards = false;
			}
			else
			{
				HasCards = true;
			}
			IEnumerable<XChargeCreditCardX> addNewCard = new XChargeCreditCardX[] {
				new XChargeCreditCardX() {CCNumberMasked = "Add New Card...", CCExpiration = DateTime.MinValue, CreditCardNum = 0, PatNum = 0}
			};
			ListCreditCardOptions = ListCreditCardOptions.Concat(addNewCard);
			// With no saved cards, the add-new entry becomes the default selection.
			SelectedCreditCard = ListCreditCardOptions.First();
		}

		public IAsyncCommand OkCommand => SetCommandReentranceBlockAsync(() => OkCommand, async () => {
			double parsedInput;
			if (!double.TryParse(InputAmount, out parsedInput)) {
				Injection.Resolve<IToast>().ShowToastError("Please enter a valid dollar amount.");
				return;
			}
			if (SelectedCreditCard == null) {
				Injection.Resolve<IToast>().ShowToastError("Please select a card.");
				return;
			}
			// The add-new entry is recognised by its text alone, so this string must match the one
			// built in the constructor.
			if (SelectedCreditCard.CCNumberMasked.Equals("Add New Card...")) {
				string hpfUrl = await GetHpfUrlForPayment(PatNum);
				// Null means the amount did not parse or the web call failed; a toast has already
				// been shown and the popup stays open.
				if (hpfUrl == null) {
					return;
				}
				await ViewManager.OpenNonODWebView(hpfUrl);
				_isNewCard = true;
			}
			Result = MessageBoxResult.Ok;
			await NavigationManager.Inst.PopPopupAsync();
		});

		public IAsyncCommand CancelCommand => SetCommandReentranceBlockAsync(() => CancelCommand, async () => {
			Result = MessageBoxResult.Cancel;
			await NavigationManager.Inst.PopPopupAsync();
		});

		public async Task<string> GetHpfUrlForPayment(long patNum) {
			double parsedInput;
			if (!double.TryParse(InputAmount, out parsedInput)) {
				Injection.Resolve<IToast>().ShowToastError("Please enter a valid dollar amount.");
				return null;
			}
			string data = null;
			string error = null;
			// Returns false when the call fails, after one of the handlers has put the message for
			// the toast into error; on success, data holds the URL.
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading account information...",
				getData: async () => { data = await Injection.Resolve<ICheckinStart>().GetHpfUrlForPayment(patNum, PaymentNote, parsedInput, SaveCard); },
				fnWebExceptionAsync: async (webEx) => { error = "A connection error occurred while loading payment details. Make sure your device is connected to the Internet."; },
				fnXamExceptionAsync: async (xamEx) => { error = xamEx.Message; },
				fnExceptionAsync: async (ex) => { error = "An unknown error occurred while loading payment details."; })) {
				Injection.Resolve<IToast>().ShowToastError(error);
				return null;
			}
			return data;
		}
	}

	public class PatientPaymentValues {
		public double PaymentAmount { get; set; }
		public string PaymentNote { get; set; }
		public XChargeCreditCardX SelectedCreditCard { get; set; }
		public bool IsNewCard { get; set; }
	}
}
