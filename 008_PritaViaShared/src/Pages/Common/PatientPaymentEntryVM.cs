/*
 * Collects a payment amount, note and credit card for one patient in a popup. The constructor
 * stores the patient number and the card options, and picks the first card when there are any.
 * OkCommand checks the amount text and the card choice, then sets Result to OK and closes the
 * popup. CancelCommand sets Result to Cancel and closes it. PaymentResult holds values only when
 * Result is OK and is null otherwise. NewCardCommand fetches a hosted payment URL over the web and
 * opens it in a web view popup.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Linq;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using Rg.Plugins.Popup.Pages;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared.Pages.Common
{
	public class PatientPaymentEntryVM : ViewModelBase
	{
		/// <summary>
		/// Result becomes OK only after OkCommand's TryParse of InputAmount has succeeded, so this
		/// Parse reads text that was already checked there; for example "12.50" becomes 12.5.
		/// </summary>
		public PatientPaymentValues PaymentResult => Result == MessageBoxResult.OK ? new PatientPaymentValues
		{
			PaymentAmount = double.Parse(InputAmount),
			PaymentNote = PaymentNote,
			SelectedCreditCard = SelectedCreditCard
		} : null;

		public XChargeCreditCardX SelectedCreditCard { get => GetBindableProperty<XChargeCreditCardX>(() => SelectedCreditCard); set => SetBindableProperty(() => SelectedCreditCard, value); }
		public long PatNum { get => GetBindableProperty<long>(() => PatNum); set => SetBindableProperty(() => PatNum, value); }
		public string InputAmount { get => GetBindableProperty<string>(() => InputAmount); set => SetBindableProperty(() => InputAmount, value); }
		public string PaymentNote { get => GetBindableProperty<string>(() => PaymentNote); set => SetBindableProperty(() => PaymentNote, value); }
		public IEnumerable<XChargeCreditCardX> ListCreditCardOptions { get => GetBindableProperty<IEnumerable<XChargeCreditCardX>>(() => ListCreditCardOptions); set => SetBindableProperty(() => ListCreditCardOptions, value); }

		/// <summary>
		/// Starts as Cancel, so PaymentResult stays null until OkCommand passes both of its checks.
		/// </summary>
		public MessageBoxResult Result = MessageBoxResult.Cancel;

		public PatientPaymentEntryVM(long patNum, IEnumerable<XChargeCreditCardX> pickerCreditCardOptions)
		{
			PatNum = patNum;
			ListCreditCardOptions = pickerCreditCardOptions;
			// With a null or empty list, SelectedCreditCard stays unset, and OkCommand then
			// refuses with a toast.
			if (!ListCreditCardOptions.IsNullOrEmpty()) SelectedCreditCard = ListCreditCardOptions.First();
		}

		public IAsyncCommand NewCardCommand => SetCommandReentranceBlockAsync(() => NewCardCommand, async () =>
		{
			// GetHpfUrlForPayment shows its own toast and returns null when the amount is invalid
			// or the web call fails, so the web view opens only with a returned URL.
			var desc = await GetHpfUrlForPayment(PatNum);
			if (desc == null) return;
			await ViewManager.OpenWebViewPopup(desc);
		});

		public IAsyncCommand OkCommand => SetCommandReentranceBlockAsync(() => OkCommand, async () =>
		{
			// Checks run in order: amount first, then card. The first failure shows a toast and
			// returns with Result unchanged, and the popup stays open.
			if (!double.TryParse(InputAmount, out var parsedAmount))
			{
				Injection.Resolve<IToast>().ShowToastError("Please enter a valid dollar amount.", ToastLength.Short);
				return;
			}
			if (SelectedCreditCard == null)
			{
				Injection.Resolve<IToast>().ShowToastError("Please select a card.", ToastLength.Short);
				return;
			}
			Result = MessageBoxResult.OK;
			await NavigationManager.Inst.PopPopupAsync();
		});

		public IAsyncCommand CancelCommand => SetCommandReentranceBlockAsync(() => CancelCommand, async () =>
		{
			Result = MessageBoxResult.Cancel;
			await NavigationManager.Inst.PopPopupAsync();
		});

		/// <summary>
		/// Asks the check-in service for a card-alias URL. Web, Xamarin and other exceptions each
		/// become a toast message, and the method returns null on failure.
		/// </summary>
		public async Task<string> GetHpfUrlForCreditCardAlias(long patNum)
		{
			string data = null;
			string error = null;
			var success = await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading account information...",
				async () => data = await Injection.Resolve<ICheckinStart>().GetHpfUrlForCreditCardAlias(patNum),
				async webEx => error = $"A connection error occurred while loading payment details. Make sure your device is connected to the Internet.",
				async xamEx => error = xamEx.Message,
				async ex => error = $"An unknown error occurred while loading payment details.");
			if (!success)
			{
				Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Short);
				return null;
			}
			return data;
		}

		public async Task<string> GetHpfUrlForPayment(long patNum)
		{
			// The amount is parsed before the web call so the service gets a number; for example
			// "25" is sent as 25.0 along with PaymentNote.
			if (!double.TryParse(InputAmount, out var parsedAmount))
			{
				Injection.Resolve<IToast>().ShowToastError("Please enter a valid dollar amount.", ToastLength.Short);
				return null;
			}
			string data = null;
			string error = null;
			var success = await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading account information...",
				async () => data = await Injection.Resolve<ICheckinStart>().GetHpfUrlForPayment(patNum, PaymentNote, parsedAmount),
				async webEx => error = $"A connection error occurred while loading payment details. Make sure your device is connected to the Internet.",
				async xamEx => error = xamEx.Message,
				async ex => error = $"An unknown error occurred while loading payment details.");
			if (!success)
			{
				Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Short);
				return null;
			}
			return data;
		}
	}

	public class PatientPaymentValues
	{
		public double PaymentAmount { get; set; }
		public string PaymentNote { get; set; }
		public XChargeCreditCardX SelectedCreditCard { get; set; } 
	}
}
