/*
 * A view model for a patient's payment page. It loads the account payment data for PatNum and the
 * current clinic through ICheckinStart web calls, and builds one grid of payment and statement
 * rows, newest first. It also offers commands to pay with a saved card, manage saved cards and
 * open a statement PDF. AccountData holds the shared state: the list properties read straight from
 * it, and IsPaymentsAllowed and the balance figures are computed from those lists. OnPagePushed
 * sets the patient on the connection before the first refresh and sends the user home if either
 * step fails. OnPagePopped clears locally saved files and, outside check-in, clears the patient
 * from the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common {
	using ViewManager = PritaVia.Shared.eClipboard.ViewManager;
	[XamPageAttribute((int)MADPageX.PatientPayment, false)]
	public class PatientPaymentVM : ViewModelBase {
		/// <summary>
		/// Until the first successful refresh the getter returns a fresh default
		/// AccountPaymentDataX, so the list properties below read from that empty object.
		/// </summary>
		[ODBindableProperty(new string[] { nameof(IsPaymentsAllowed), nameof(ListPaySplits), nameof(ListPayments), nameof(ListStatements), nameof(ListCreditCardXs) })]
		public AccountPaymentDataX AccountData {
			get => GetBindableProperty(() => AccountData, new AccountPaymentDataX());
			set => SetBindableProperty(() => AccountData, value);
		}
		public long PatNum {
			get => GetBindableProperty(() => PatNum, default(long));
			set => SetBindableProperty(() => PatNum, value);
		}
		public bool IsPaymentsAllowed {
			get {
				// Debug builds always allow payments, even with no statements or the server flag
				// off.
				if (CodeBase.ODBuild.IsDebug()) {
					return true;
				}
				return AccountData.IsPaymentAllowed && ListStatements.Count > 0;
			}
		}
		public double StatementBalance {
			get {
				if (ListStatements.IsNullOrEmpty()) {
					return 0;
				}
				// Uses the most recently sent statement's estimated balance; with an older
				// statement at 120 and a newer one at 80, this returns 80.
				return ListStatements.OrderByDescending(x => x.DateSent)?.FirstOrDefault()?.BalanceEst ?? 0;
			}
		}
		public double PaymentAmtSinceLastStatement {
			get {
				if (ListStatements.IsNullOrEmpty()) {
					return 0;
				}
				// Sums splits dated on or after the latest statement's send date; if that date is
				// D, splits of 30 on D and 20 before D give 30.
				DateTime maxDateSent = ListStatements.Max(x => x.DateSent);
				return ListPaySplits.Where(x => x.PayDate >= maxDateSent).Sum(x => x.SplitAmt);
			}
		}
		public List<PaySplitX> ListPaySplits => AccountData.ListPaySplitXs;
		[ODBindableProperty(new string[] { nameof(ListAccountGridRows) })]
		public List<PaymentX> ListPayments => AccountData.ListPaymentXs;
		[ODBindableProperty(new string[] { nameof(ListAccountGridRows), nameof(StatementBalance), nameof(PaymentAmtSinceLastStatement), nameof(IsPaymentsAllowed) })]
		public List<StatementX> ListStatements => AccountData.ListStatementXs;
		public List<GridRow> ListAccountGridRows {
			get => GetBindableProperty(() => ListAccountGridRows, null);
			set => SetBindableProperty(() => ListAccountGridRows, value);
		}
		public GridRow SelectedItem {
			get => GetBindableProperty(() => SelectedItem, null);
			set => SetBindableProperty(() => SelectedItem, null);
		}
		public List<XChargeCreditCardX> ListCreditCardXs => AccountData.ListCreditCardXs;
		public PatientPaymentVM(long patNum) {
			PatNum = patNum;
		}

		public IAsyncCommand RefreshDataCommand => SetCommandReentranceBlockAsync(() => RefreshDataCommand,
			async () => {
				await TryRefreshData();
			}
		);

		public IAsyncCommand PaymentCommand => SetCommandReentranceBlockAsync(() => PaymentCommand,
			async () => {
				string error = null;
				// A null result means the entry screen was cancelled.
				PatientPaymentValues paymentData = await ViewManager.ShowPaymentEntry(PatNum, ListCreditCardXs);
				if (paymentData == null) {
					Injection.Resolve<IToast>().ShowToastWarning("Payment cancelled");
					return;
				}
				// A new-card entry returns without submitting anything and shows no toast.
				if (paymentData.IsNewCard) {
					return;
				}
				// RunWebMethodShowLoading returns false when the call fails, after running the
				// handler that matches the failure; that handler sets error, which is then shown
				// in a toast.
				if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Submitting Payment...",
						async () => await Injection.Resolve<ICheckinStart>().MakePaymentWithAlias(
							PatNum, paymentData.PaymentNote, paymentData.PaymentAmount, paymentData.SelectedCreditCard.CreditCardNum
						),
						async webEx => {
							error = "A connection error occurred while submitting the payment. Make sure your device is connected to the Internet.";
						},
						async xamEx => {
							error = xamEx.Message;
						}, async ex => {
							error = "An unknown error occurred while submitting the payment";
						}
				)) {
					Injection.Resolve<IToast>().ShowToastError(error);
					return;
				}
				Injection.Resolve<IToast>().ShowToastSuccess("Payment submitted for processing.");
				// The page is popped only when the check-in checklist is the navigation root;
				// otherwise the user stays on this page.
				if (NavigationManager.Inst.GetRootNavigationPage() is CheckinChecklistPage) {
					await NavigationManager.Inst.PopAsync(); //QR code checkin was used, pop off the payment page so that we return to checkin checklist page
				}
			}
		);

		public IAsyncCommand ManageCommand => SetCommandReentranceBlockAsync(() => ManageCommand,
			async () => {
				// The popup gets the current card list and the PayConnect flag; after it closes,
				// its card list is copied back whatever the result, and a null list becomes an
				// empty one.
				PatientPaymentManageVM vm = new PatientPaymentManageVM(PatNum, AccountData.ListCreditCardXs, AccountData.IsPayConnectDisabled);
				PatientPaymentManagePage page = new PatientPaymentManagePage(vm);
				await NavigationManager.Inst.PushPopupAsync(page, true);
				AccountData.ListCreditCardXs = vm.ListCreditCardOptions ?? new List<XChargeCreditCardX>();
				if (vm.Result == MessageBoxResult.Close) {
					return;
				}
			}
		);

		public IAsyncCommand<GridRow> OpenStatement => SetCommandReentranceBlockAsync<GridRow>(() => OpenStatement,
			async gridRow => {
				// Only statement rows carry a RowStatement, so tapping a payment row does nothing.
				if (gridRow.RowStatement == null) {
					return;
				}
				MobileDataByteX dataBytes = null;
				string error = null;
				if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Retrieving Statement...",
						async () => dataBytes = await Injection.Resolve<ICheckinStart>().GetMobileDataByteDocument(gridRow.RowStatement.DocNum),
						async webEx => {
							error = "A connection error occurred while retrieving the statement. Make sure your device is connected to the Internet.";
						},
						async xamEx => {
							error = xamEx.Message;
						}, async ex => {
							error = "An unknown error occurred while retrieving the statement";
						}
				)) {
					Injection.Resolve<IToast>().ShowToastError(error);
					return;
				}
				// The document arrives as base64; the decoded bytes are saved as a PDF in the
				// Local directory with a name that starts with PatNum, and that directory is
				// cleared in OnPagePopped.
				byte[] bytes = Convert.FromBase64String(dataBytes.RawBase64Data);
				string path = await StorageManager.TrySavePdfAsync(PatNum.ToString() + "_Statement_", bytes, DirectoryType.Local);
				await ViewManager.OpenWebViewPopup(path);
			}
		);

		private async Task<bool> TryRefreshData() {
			// On a failed load AccountData keeps its previous value until the next
			// successful refresh.
			AccountPaymentDataX accountData = await TryGetAccountPaymentData(PatNum, PersistentProperties.GetClinicNumCur());
			if (accountData == null) {
				return false;
			}
			AccountData = accountData;
			// AccountData is already replaced at this point, so a false return here still leaves
			// the bound properties showing the new data, while the grid rows keep their old
			// contents.
			if (!AccountData.IsPaymentAllowed) {
				Injection.Resolve<IToast>().ShowToastError("Payments aren't enabled.");
				return false;
			}
			ListAccountGridRows = new List<GridRow>();
			// Each payment row gets the splits whose PayNum matches the payment; statement rows
			// below get an empty split list and use the estimated balance as their amount.
			ListPayments.ForEach(x => ListAccountGridRows.Add(new GridRow {
				RowType = GridRowType.Payment,
				Amt = x.PayAmt,
				Date = x.PayDate,
				Name = x.PatNamePayor,
				ListPaySplits = ListPaySplits.Where(split => split.PayNum == x.PayNum).ToList(),
				RowStatement = null,
				PayMethod = x.PayMethod
			}));
			ListStatements.ForEach(x => ListAccountGridRows.Add(new GridRow {
				RowType = GridRowType.Statement,
				Amt = x.BalanceEst,
				Date = x.DateSent,
				ListPaySplits = new List<PaySplitX>(),
				RowStatement = x,
				PayMethod = ""
			}));
			// Newest rows come first; because the sort is stable, on equal dates payment rows stay
			// ahead of statement rows.
			ListAccountGridRows = ListAccountGridRows.OrderByDescending(x => x.Date).ToList();
			return true;
		}
		
		/// <summary>
		/// Wraps TryRefreshData in a loading page for callers outside the commands, and returns
		/// whether the data loaded and payments are enabled.
		/// </summary>
		public async Task<bool> TryRefresh() {
			await ShowLoadingPage("Refreshing...");
			bool hasRefreshed = await TryRefreshData();
			await HideLoadingPage();
			return hasRefreshed;
		}

		/// <summary>
		/// On failure this shows the error in a toast and returns null; callers treat null as a
		/// failed load.
		/// </summary>
		public async Task<AccountPaymentDataX> TryGetAccountPaymentData(long patNum, long clinicNum) {
			AccountPaymentDataX data = null;
			string error = null;
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading account information...",
					async () => data = await Injection.Resolve<ICheckinStart>().GetPatientPaymentAccountData(patNum, clinicNum),
					async webEx => {
						error = "A connection error occurred while loading payment details. Make sure your device is connected to the Internet.";
					},
					async xamEx => {
						error = xamEx.Message;
					}, async ex => {
						error = "An unknown error occurred while loading payment details.";
					}
			)) {
				Injection.Resolve<IToast>().ShowToastError(error);
				return null;
			}
			return data;
		}

		public override async Task OnPagePushed() {
			// The refresh runs only if setting the patient succeeded. If either step fails, a
			// validation-failure entry is logged with the previous page's title and the app
			// returns to the home page.
			if (!await ConnectionManager.Inst.TryRunWebSetPatient(this, PatNum) ||
					!await TryRefreshData()) {
				Page prevPage = NavigationManager.Inst.PeekPrevPage();
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
					EServiceLogEnumX.eServiceAction.CheckinMobileValidationFail, EServiceLogEnumX.eServiceType.Checkin, EServiceLogEnumX.FKeyType.None,
					PersistentProperties.GetClinicNumCur(), PatNum, 0, PersistentProperties.LogSessionGuid,
					"Navigated from: " + prevPage.Title
				);
				NavigationManager.Inst.GoToHomePage(false);
			}
		}

		public override async Task OnPagePopped() {
			// Clears saved statement PDFs; an exception here is swallowed so that the rest of the
			// teardown still runs.
			await ODException.SwallowAnyException(async() => {
				await StorageManager.ClearDirectory(DirectoryType.Local);
			});
			// During QR check-in the patient stays on the device so the checklist can continue; in
			// any other flow the patient is cleared.
			if (!(NavigationManager.Inst.GetRootNavigationPage() is CheckinChecklistPage)) {
				await ODException.SwallowAnyException(async() => {
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				});
			}
			//This isn't needed for checkin, but for generic eForms usage make sure we go back to the SheetListViewPage, the popup popping
			//is for older phones having trouble freeing up memory for the web viewer page
			if (NavigationManager.Inst.GetTopViewModel() is SheetVM) {
				await NavigationManager.Inst.PopAsync();
			}
		}
	}

	/// <summary>
	/// One grid row, either a payment or a statement. RowStatement is set only for statement rows,
	/// and Name and a nonempty PayMethod only for payment rows.
	/// </summary>
	public class GridRow : ExtendedBindableObject {
		public DateTime Date { get; set; }
		public string Name { get; set; }
		public double Amt { get; set; }
		public GridRowType RowType { get; set; }
		public List<PaySplitX> ListPaySplits { get; set; }
		public StatementX RowStatement { get; set; }
		public string PayMethod { get; set; }
	}
}
