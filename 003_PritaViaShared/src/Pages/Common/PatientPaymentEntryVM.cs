/*
 * Popup view model that collects a payment amount, a note and a card choice for one patient. The
 * constructor appends an "Add New Card..." entry to the given cards and preselects the first
 * entry. OkCommand checks the amount and the card. For the new-card entry it gets a hosted payment
 * form URL through GetHpfUrlForPayment and opens it in a web view before closing the popup. Result
 * records OK or Cancel, PaymentResult builds values from the inputs only when Result is OK, and
 * both commands write an eService log entry.
 */
using PritaVia.Base;
using PritaVia.Shared;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;

namespace PritaVia.Shared.Pages.Common
{
	using ViewManager = PritaVia.Shared.eClipboard.ViewManager;
	[XamPage(19, false)]
	public class PatientPaymentEntryVM : ViewModelBase
	{
		public PatientPaymentValues PaymentResult
		{
			get
			{
				// Any Result other than OK gives null. The OK path uses double.Parse, which throws
				// on bad text, so it relies on OkCommand having checked InputAmount with TryParse
				// before setting OK.
				if(Result != MessageBoxResult.OK) 
					return null;
				else 
					return new PatientPaymentValues()
					{
						PaymentAmount = double.Parse(InputAmount),
						PaymentNote = PaymentNote,
						SelectedCreditCard = SelectedCreditCard,
						IsNewCard = _isNewCard
					};
			}
		}

		public XChargeCreditCardX SelectedCreditCard 
		{ 
			get => GetBindableProperty<XChargeCreditCardX>(() => SelectedCreditCard, null);
			set => SetBindableProperty<XChargeCreditCardX>(() => SelectedCreditCard, value);
		}

		public long PatNum 
		{ 
			get => GetBindableProperty<long>(() => PatNum, 0);
			set => SetBindableProperty<long>(() => PatNum, value);
		}

		//Payment Amount
		public string InputAmount
		{ 
			get => GetBindableProperty<string>(() => InputAmount, null);
			set => SetBindableProperty<string>(() => InputAmount, value);
		}

		//Note
		public string PaymentNote
		{ 
			get => GetBindableProperty<string>(() => PaymentNote, null);
			set => SetBindableProperty<string>(() => PaymentNote, value);
		}

    	public IEnumerable<XChargeCreditCardX> ListCreditCardOptions
		{ 
			get => GetBindableProperty<IEnumerable<XChargeCreditCardX>>(() => ListCreditCardOptions, null);
			set => SetBindableProperty<IEnumerable<XChargeCreditCardX>>(() => ListCreditCardOptions, value);
		}

		public bool SaveCard
		{ 
			get => GetBindableProperty<bool>(() => SaveCard, true);
			set => SetBindableProperty<bool>(() => SaveCard, value);
		}

		/// <summary>
		/// Starts as Cancel and only OkCommand changes it to OK, so the caller gets null from
		/// PaymentResult unless OK was pressed successfully.
		/// </summary>
		public MessageBoxResult Result = MessageBoxResult.Cancel;

		/// <summary>
		/// Set only after the hosted payment form has been opened, and passed back to the caller as
		/// IsNewCard.
		/// </summary>
		private bool _isNewCard = false;

		public bool HasCards
		{
			get => GetBindableProperty<bool>(() => HasCards, false);
			set => SetBindableProperty<bool>(() => HasCards, value);
		}

        public PatientPaymentEntryVM(long patNum, IEnumerable<XChargeCreditCardX> pickerCreditCardOptions)
		{
			PatNum = patNum;
			ListCreditCardOptions = pickerCreditCardOptions;
			// This count is taken before the placeholder entry is added, so it covers only the
			// patient's own cards. An empty list gives false even though the picker still shows
			// one option.
			HasCards = ListCreditCardOptions.Count() > 0;
			IEnumerable<XChargeCreditCardX> createNewCardList = new List<XChargeCreditCardX>
			{
				new XChargeCreditCardX()
				{
					CCNumberMasked = "Add New Card...",
					CCExpiration = DateTime.MinValue,
					CreditCardNum = 0,
					PatNum = 0
				}
			};
			// ToList stores the joined sequence once. With two saved cards the picker holds three
			// entries, and the placeholder is always last.
			ListCreditCardOptions = ListCreditCardOptions.Concat<XChargeCreditCardX>(createNewCardList).ToList();
			// Preselects a saved card when there is one, otherwise the placeholder.
			SelectedCreditCard = ListCreditCardOptions.First(); 
		}

		public IAsyncCommand OkCommand => SetCommandReentranceBlockAsync(() => OkCommand, async () =>
		{
			double value;
			if (!double.TryParse(InputAmount, out value))
			{
				Injection.Resolve<IToast>().ShowToastError(
					"Please enter a valid dollar amount.",
					ToastLength.Short);
				return;
			}
			if (SelectedCreditCard == null)
			{
				Injection.Resolve<IToast>().ShowToastError(
					"Please select a card.",
					ToastLength.Short);
				return;
			}
			// The placeholder is found by its label, which must match the constructor's text
			// exactly.
			if (SelectedCreditCard.CCNumberMasked.Equals("Add New Card..."))
			{
				//Find the url to send the patient to XCharge. It will save the card for us once payment has
				//been processed.
				var hpfResult = await GetHpfUrlForPayment(PatNum);
				// A null URL means the amount or the web call failed and a toast was already
				// shown. The popup stays open and Result is unchanged.
				if (hpfResult == null)
					return;
				await ViewManager
					.OpenNonODWebView(hpfResult, true, "", false);
				// Set only after the web view call has finished.
				_isNewCard = true;

				// The log text notes a saved card only when SaveCard is checked.
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
					EServiceLogEnumX.eServiceAction.HPCPPatientAdd,
					EServiceLogEnumX.eServiceType.HPF_PATIENT_PORTAL_PAY,
					EServiceLogEnumX.FKeyType.PatNum,
					PersistentProperties.GetClinicNumCur(),
					PatNum,
					0,
					PersistentProperties.LogSessionGuid,
					SaveCard ? "New card saved." : ""
					);
			}
			// Set before the popup is popped, so code that runs after the pop sees OK and a
			// non-null PaymentResult.
			Result = MessageBoxResult.OK;

			await NavigationManager.Inst.PopPopupAsync();
			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
				EServiceLogEnumX.eServiceAction.HPCPPatientSubmit,
				EServiceLogEnumX.eServiceType.HPF_PATIENT_PORTAL_PAY,
				EServiceLogEnumX.FKeyType.PatNum,
				PersistentProperties.GetClinicNumCur(),
				PatNum,
				0,
				PersistentProperties.LogSessionGuid,
				""
				);
		});

		public IAsyncCommand CancelCommand => SetCommandReentranceBlockAsync(() => CancelCommand, async () =>
		{
			Result = MessageBoxResult.Cancel;
			await NavigationManager.Inst.PopPopupAsync();
			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
				EServiceLogEnumX.eServiceAction.HPCPPatientCancel,
				EServiceLogEnumX.eServiceType.HPF_PATIENT_PORTAL_PAY,
				EServiceLogEnumX.FKeyType.PatNum,
				PersistentProperties.GetClinicNumCur(),
				PatNum,
				0,
				PersistentProperties.LogSessionGuid,
				""
				);
		});

		//Retrieves hpf url from webapp with some parameters. The server will save this new card for us once
		//payment processes.
        public async Task<string> GetHpfUrlForPayment(long patNum)
		{
			double value;
			// Parses the amount again, so the value sent to the server is the checked double.
			if (!double.TryParse(InputAmount, out value))
			{
				Injection.Resolve<IToast>().ShowToastError(
					"Please enter a valid dollar amount.",
					ToastLength.Short);
				return null;
			}
			string data = null;
			string error = null;
			// The first lambda does the request. Each handler records its own message in error,
			// and the toast below shows it when success is false.
			bool success = await ConnectionManager.Inst
				.RunWebMethodShowLoading(
				this, "Loading account information...",
				async () => //Try
				{
					data = await Injection.Resolve<ICheckinStart>()
						.GetHpfUrlForPayment(patNum, PaymentNote, value, SaveCard);
				},
				async (WebException webEx) => //catch web exception
				{
					error = "A connection error occurred while loading payment details. Make sure your device is connected to the Internet.";
				},
				async (XamException xamEx) => //Catch xam exception
				{
					error = xamEx.Message;
				},
				async ex =>//Catch Exception
				{
					error = "An unknown error occurred while loading payment details.";
				},
				true
				);
			if (!success)
			{
				Injection.Resolve<IToast>().ShowToastError(
					error,
					ToastLength.Short
					);
				return null;
			}
			return data;
		}
    }

	/// <summary>
	/// Holds what the popup returns to its caller. PaymentResult creates it only for an OK result.
	/// </summary>
	public class PatientPaymentValues
	{
		public double PaymentAmount { get; set; }
		public string PaymentNote { get; set; }
		public XChargeCreditCardX SelectedCreditCard { get; set; }
		public bool IsNewCard { get; set; }
	}
}
