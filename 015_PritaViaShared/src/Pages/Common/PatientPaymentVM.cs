/*
 * A view model for a patient's account payment page. It loads the patient's payments, pay splits,
 * statements and saved cards through a web method, and merges payments and statements into one
 * grid sorted newest first. From there the user can submit a payment with a saved card, manage
 * cards in a popup, or open a statement as a PDF. OnPagePushed sets the patient on the connection
 * before the first load, and any failure there sends the user home. OnPagePopped clears saved
 * statement files and, outside the check-in checklist flow, the patient on the device.
 */
namespace PritaVia.Shared.Pages.Common
{
	using CodeBase;
	using PritaVia.Base;
	using PritaVia.Shared.eClipboard;
	using PritaVia.Shared.eClipboard.Patient;
	using RenneRen;
	using Shared.eClipboard;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	[XamPage(ePageType.None)]
	public class PatientPaymentVM : ViewModelBase
	{
		/// <summary>
		/// The attribute names the list and flag properties that read straight from AccountData, so
		/// these are only as current as the last assignment of AccountData.
		/// </summary>
		[ODBindableProperty(nameof(IsPaymentsAllowed), nameof(ListPaySplits), nameof(ListPayments), nameof(ListStatements), nameof(ListCreditCardXs))]
		public AccountPaymentDataX AccountData
		{
			get => GetBindableProperty(() => AccountData, new AccountPaymentDataX());
			set => SetBindableProperty(() => AccountData, value);
		}

		public long PatNum
		{
			get => GetBindableProperty(() => PatNum, 0L);
			set => SetBindableProperty(() => PatNum, value);
		}

		/// <summary>
		/// Debug builds always allow payments. Otherwise the account must allow payments and have
		/// at least one statement, so payments allowed with zero statements gives false.
		/// </summary>
		public bool IsPaymentsAllowed => ODBuild.IsDebug() ? true : AccountData.IsPaymentAllowed && ListStatements.Count > 0;

		public double StatementBalance
		{
			get
			{
				if (ListStatements.IsNullOrEmpty())
				{
					return 0;
				}
				// Takes the balance estimate of the statement with the latest DateSent. For two
				// statements, where the later one has BalanceEst 120, the result is 120.
				var mostRecentStatement = ListStatements.OrderByDescending(x => x.DateSent).FirstOrDefault();
				return mostRecentStatement?.BalanceEst ?? 0;
			}
		}

		public double PaymentAmtSinceLastStatement
		{
			get
			{
				if (ListStatements.IsNullOrEmpty())
				{
					return 0D;
				}
				// The comparison is >=, so a split dated exactly on the latest send date counts.
				// For example, splits of 50 and 25 on or after that date and 10 before it sum to
				// 75.
				var maxDateSent = ListStatements.Max(x => x.DateSent);
				return ListPaySplits.Where(x => x.PayDate >= maxDateSent).Sum(x => x.SplitAmt);
			}
		}

		public List<PaySplitX> ListPaySplits => AccountData.ListPaySplitXs;

		[ODBindableProperty(nameof(ListAccountGridRows))]
		public List<PaymentX> ListPayments => AccountData.ListPaymentXs;

		[ODBindableProperty(nameof(ListAccountGridRows), nameof(StatementBalance), nameof(PaymentAmtSinceLastStatement), nameof(IsPaymentsAllowed))]
		public List<StatementX> ListStatements => AccountData.ListStatementXs;

		public List<GridRow> ListAccountGridRows
		{
			get => GetBindableProperty(() => ListAccountGridRows, default(List<GridRow>));
			set => SetBindableProperty(() => ListAccountGridRows, value);
		}

		public GridRow SelectedItem
		{
			get => GetBindableProperty(() => SelectedItem, default(GridRow));
			set => SetBindableProperty(() => SelectedItem, null);
		}

		public List<XChargeCreditCardX> ListCreditCardXs => AccountData.ListCreditCardXs;

		/// <summary>
		/// Only the patient number is stored here. Account data is first loaded in OnPagePushed.
		/// </summary>
		public PatientPaymentVM(long patNum)
		{
			PatNum = patNum;
		}

		/// <summary>
		/// The reentrance block keeps a second tap from starting an overlapping load, and the bool
		/// result of TryRefreshData is dropped.
		/// </summary>
		public IAsyncCommand RefreshDataCommand => SetCommandReentranceBlockAsync(() => RefreshDataCommand, async () => await TryRefreshData());

		public IAsyncCommand PaymentCommand => SetCommandReentranceBlockAsync(() => PaymentCommand, async () =>
		{
			var error = (string)null; //Reassigned during calls to RunWebMethodShowLoading after an error occurs.
			// A null result means the entry screen was cancelled. Nothing is submitted and a
			// warning toast is shown.
			PatientPaymentValues paymentData = await ViewManager.ShowPaymentEntry(PatNum, ListCreditCardXs);
			if (paymentData == null)
			{
				Injection.Resolve<IToast>().ShowToastWarning("Payment cancelled", ToastLength.Long);
				return;
			}
			if (paymentData.IsNewCard) //then they were routed to add a card instead.
			{
				return;
			}
			// The payment is charged to the card chosen on the entry screen by its CreditCardNum.
			// The handlers below only record a message in error, which is shown after the call
			// returns false.
			var isSuccessful = await ConnectionManager.Inst.RunWebMethodShowLoading(callingVM: this,
				message: "Submitting Payment...",
				webMethod: async () =>
				{
					await Injection.Resolve<ICheckinStart>().MakePaymentWithAlias(patNum: PatNum,
				   paymentNote: paymentData.PaymentNote,
				   paymentAmount: paymentData.PaymentAmount,
				   ccNum: paymentData.SelectedCreditCard.CreditCardNum);
				},
				eWebExOccurredAsync: async (webEx) =>
				{
					error = "A connection error occurred while submitting the payment. Make sure your device is connected to the Internet.";
				},
				eXamExOccurredAsync: async (xamEx) => { error = xamEx.Message; },
				eUnhandledExAsync: async (ex) =>
				{
					error = "An unknown error occurred while submitting the payment";
				}, bShowClearableErrors: true);
			if (!isSuccessful)
			{
				Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
				return;
			}
			Injection.Resolve<IToast>().ShowToastSuccess("Payment submitted for processing.", ToastLength.Long);
			// The payment page is popped only when the check-in checklist is the root page.
			if (NavigationManager.Inst.GetRootNavigationPage() is CheckinChecklistPage)
			{
				await NavigationManager.Inst.PopAsync(); //Pop PaymentPage off the Stack
			}
		});

		public IAsyncCommand ManageCommand => SetCommandReentranceBlockAsync(() => ManageCommand, async () =>
		{
			var vm = new PatientPaymentManageVM(PatNum, AccountData.ListCreditCardXs, AccountData.IsPayConnectDisabled);
			var page = new PatientPaymentManagePage(vm);
			await NavigationManager.Inst.PushPopupAsync(page);
			// After the popup finishes, the account's card list is replaced with the popup's
			// options, or with an empty list if those are null. ListCreditCardXs and later payment
			// entries then see the new cards.
			AccountData.ListCreditCardXs = vm.ListCreditCardOptions ?? new List<XChargeCreditCardX>();
			_ = vm.Result;
		});

		public IAsyncCommand<GridRow> OpenStatement => SetCommandReentranceBlockAsync<GridRow>(() => OpenStatement, async (gridRow) =>
		{
			// Payment rows are built with RowStatement null, so tapping them does nothing.
			if (gridRow.RowStatement == null)
			{
				return;
			}
			MobileDataByteX dataBytes = null;
			string error = null; //Reassigned during calls to RunWebMethodShowLoading after an error occurs.
			bool isSuccessful = await ConnectionManager.Inst.RunWebMethodShowLoading(callingVM: this,
				message: "Retrieving Statement...",
				webMethod: async () => { dataBytes = await Injection.Resolve<ICheckinStart>().GetMobileDataByteDocument(gridRow.RowStatement.DocNum); },
				eWebExOccurredAsync: async (webEx) =>
				{
					error = "A connection error occurred while retrieving the statement. Make sure your device is connected to the Internet.";
				},
				eXamExOccurredAsync: async (xamEx) => { error = xamEx.Message; },
				eUnhandledExAsync: async (ex) =>
				{
					error = "An unknown error occurred while retrieving the statement";
				}, bShowClearableErrors: true);
			if (!isSuccessful)
			{
				Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
				return;
			}
			// The document arrives as base64. It is decoded, saved as a PDF whose name starts with
			// the patient number into the Images directory, and shown in a web view popup.
			var rawStatementData = Convert.FromBase64String(dataBytes.RawBase64Data);
			await ViewManager.OpenWebViewPopup(await StorageManager.TrySavePdfAsync($"{PatNum}_Statement_", rawStatementData, DirectoryType.Images));
		});

		private async Task<bool> TryRefreshData()
		{
			// The clinic is taken from the persisted current clinic, not from the view model.
			AccountPaymentDataX accountData = await TryGetAccountPaymentData(PatNum, PersistentProperties.GetClinicNumCur());
			// A failed load keeps the previous AccountData, and no rows are rebuilt.
			if (accountData == null)
			{
				return false;
			}
			AccountData = accountData;
			// By this point AccountData has already been replaced. Returning false here leaves the
			// old grid rows in place.
			if (!AccountData.IsPaymentAllowed)//This page shouldn't have allowed the user to navigate here, but in the event that the practice didn't cleanup clinic the patient is associated to, it's possible the practice didn't have payments enabled.
			{
				Injection.Resolve<IToast>().ShowToastError("Payments aren't enabled.", ToastLength.Long);
				return false;
			}
			// Rows are collected into a fresh list and reassigned once, sorted, at the end.
			ListAccountGridRows = new List<GridRow>();
			// Each payment row carries only the splits whose PayNum matches that payment.
			ListPayments.ForEach(x => ListAccountGridRows.Add(new GridRow()
			{
				RowType = GridRowType.Payment,
				Amt = x.PayAmt,
				Date = x.PayDate,
				Name = x.PatNamePayor,
				ListPaySplits = ListPaySplits.Where(split => split.PayNum == x.PayNum).ToList(),
				RowStatement = null,
				PayMethod = x.PayMethod
			}));
			// Statement rows show the balance estimate and keep the statement so that
			// OpenStatement can fetch its document.
			ListStatements.ForEach(x => ListAccountGridRows.Add(new GridRow()
			{
				RowType = GridRowType.Statement,
				Amt = x.BalanceEst,
				Date = x.DateSent,
				ListPaySplits = new List<PaySplitX>(),
				RowStatement = x,
				PayMethod = ""
			}));
			// LINQ ordering is stable, so on an equal date payment rows stay ahead of statement
			// rows.
			ListAccountGridRows = ListAccountGridRows.OrderByDescending(x => x.Date).ToList();
			return true;
		}

		public async Task<bool> TryRefresh()
		{
			// TryRefresh is the public, loading-page-wrapped form of TryRefreshData. The loading
			// page is hidden whether or not the refresh succeeds.
			await ShowLoadingPage("Refreshing...");
			bool hasRefreshed = await TryRefreshData();
			await HideLoadingPage();
			return hasRefreshed;
		}

		/// <summary>
		/// The method returns null after showing an error toast on failure. A successful call can
		/// also yield null if the service returned none, and TryRefreshData treats both cases the
		/// same.
		/// </summary>
		public async Task<AccountPaymentDataX> TryGetAccountPaymentData(long patNum, long clinicNum)
		{
			AccountPaymentDataX data = null;
			string error = null; //Reassigned during calls to RunWebMethodShowLoading after an error occurs.
			bool isSuccessful = await ConnectionManager.Inst.RunWebMethodShowLoading(callingVM: this,
				message: "Loading account information...",
				webMethod: async () => { data = await Injection.Resolve<ICheckinStart>().GetPatientPaymentAccountData(patNum, clinicNum); },
				eWebExOccurredAsync: async (webEx) =>
				{
					error = "A connection error occurred while loading payment details. Make sure your device is connected to the Internet.";
				},
				eXamExOccurredAsync: async (xamEx) => { error = xamEx.Message; },
				eUnhandledExAsync: async (ex) =>
				{
					error = "An unknown error occurred while loading payment details.";
				}, bShowClearableErrors: true);
			if (!isSuccessful)
			{
				Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
				return null;
			}
			return data;
		}

		public override async Task OnPagePushed()
		{
			// The patient is set on the connection first. Account data is loaded only if that
			// succeeds.
			bool isSuccessful = await ConnectionManager.Inst.TryRunWebSetPatient(this, PatNum);
			if (isSuccessful)
			{
				isSuccessful = await TryRefreshData();
			}
			if (!isSuccessful)
			{
				NavigationManager.Inst.GoToHomePage(false);
			}
		}

		public override async Task OnPagePopped()
		{
			// Removes the statement PDFs saved by OpenStatement, and any exception is swallowed.
			await ODException.SwallowAnyException(async () => await StorageManager.ClearDirectory(DirectoryType.Images));
			// Within the check-in checklist flow the patient stays on the device for the remaining
			// steps.
			if (!(NavigationManager.Inst.GetRootNavigationPage() is CheckinChecklistPage))
			{
				await ODException.SwallowAnyException(async () => await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice());
			}
			if (NavigationManager.Inst.GetTopViewModel() is SheetVM) //The user backed out of the form. Pop this page off, too.
			{
				await NavigationManager.Inst.PopAsync();
			}
		}
	}
}
