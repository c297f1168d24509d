/*
 * A view model for a patient's payment page. It loads account payment data for the patient and
 * current clinic through a web call and merges payments and statements into one grid, newest
 * first. It also offers commands to submit a saved-card payment, manage cards and open a statement
 * PDF. AccountData is the shared state that the list properties read through. On push it sets the
 * patient on the connection and then refreshes, logging and going home if either step fails. On
 * pop it clears cached files and, outside the check-in checklist flow, removes the patient from
 * the device.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using WeldaNex;
using PritaViaPermissions = WeldaNex.PritaViaPermissions;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Providers;
using Rg.Plugins.Popup.Pages;
using CodeBase;
using Newtonsoft.Json;
using RenneRen;

namespace PritaVia.Shared.Pages.Common
{
	[XamPage(PritaViaPermissions.PatientPayment, false)]
	public class PatientPaymentVM : ViewModelBase
	{
		/// <summary>
		/// The attribute names the properties that read through AccountData, so they are tied to
		/// its changes.
		/// </summary>
		[ODBindableProperty(nameof(IsPaymentsAllowed),nameof(ListPaySplits),nameof(ListPayments),nameof(ListStatements), nameof(ListCreditCardXs))]
		public AccountPaymentDataX AccountData { get => GetBindableProperty<AccountPaymentDataX>(() => AccountData, new AccountPaymentDataX()); set => SetBindableProperty<AccountPaymentDataX>(() => AccountData, value); }
		/// <summary>
		/// Patient num is required to be set before we push it to nav stack. 
		/// </summary>
		public Int64 PatNum { get => GetBindableProperty<Int64>(() => PatNum,0); set => SetBindableProperty<Int64>(()=> PatNum,value); }
		public bool IsPaymentsAllowed { 
			get {
				// Debug builds always show payments as allowed; otherwise the account must allow
				// payments and have at least one statement.
				if (CodeBase.ODBuild.IsDebug())
				{
					return true;
				}
				return AccountData.IsPaymentAllowed && ListStatements.Count > 0; 
			} 
		}
		public double StatementBalance
		{
			get
			{
				if (ListStatements.IsNullOrEmpty())
				{
					return 0;
				}
				// Uses the estimated balance of the most recently sent statement; with an older
				// statement at 100 and a newer one at 80, the result is 80.
				return ListStatements.OrderByDescending(x => x.DateSent).FirstOrDefault()?.BalanceEst ?? 0;
			}
		}
		public double PaymentAmtSinceLastStatement
		{
			get
			{
				if (ListStatements.IsNullOrEmpty())
				{
					return 0;
				}
				// Splits dated on or after the latest statement's send date are summed; splits of
				// 20 and 15 after it and 50 before it give 35.
				DateTime maxDateSent = ListStatements.Max(x=> x.DateSent);
				return ListPaySplits.Where(x => x.PayDate >= maxDateSent).Sum(x => x.SplitAmt);
			}
		}
		public List<PaySplitX> ListPaySplits => AccountData.ListPaySplitXs; 
		/// <summary>
		/// A change to the payments also affects the grid rows built from them.
		/// </summary>
		[ODBindableProperty(nameof(ListAccountGridRows))]
		public List<PaymentX> ListPayments => AccountData.ListPaymentXs; 
		[ODBindableProperty(nameof(ListAccountGridRows), nameof(StatementBalance), nameof(PaymentAmtSinceLastStatement), nameof(IsPaymentsAllowed))]
		public List<StatementX> ListStatements => AccountData.ListStatementXs; 
		public List<GridRow> ListAccountGridRows { get => GetBindableProperty<List<GridRow>>(() => ListAccountGridRows,null); set => SetBindableProperty<List<GridRow>>(() => ListAccountGridRows, value); }
		public GridRow SelectedItem { get => GetBindableProperty<GridRow>(() => SelectedItem,null); set => SetBindableProperty<GridRow>(()=> SelectedItem,null); }
		public List<XChargeCreditCardX> ListCreditCardXs => AccountData.ListCreditCardXs;
		public PatientPaymentVM(Int64 patNum)
		{
			PatNum = patNum;
		}
		#region Commands
		public IAsyncCommand RefreshDataCommand => SetCommandReentranceBlockAsync(() => RefreshDataCommand, async () =>
		{
			await TryRefreshData();
		});
		public IAsyncCommand PaymentCommand => SetCommandReentranceBlockAsync(()=> PaymentCommand, async () =>
		{
			string error = null;
			// A null result means the user cancelled the payment entry popup.
			PatientPaymentValues paymentData = await ViewManager.ShowPaymentEntry(PatNum, ListCreditCardXs);
			if (paymentData == null)
			{
				Injection.Resolve<IToast>().ShowToastWarning("Payment cancelled");
				return;
			}
			//Navigation is handled by the popup page if it is a new card.
			if (paymentData.IsNewCard)
			{
				return;
			}
			//Lets try and submit the payment.
			bool hadError = !await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Submitting Payment...", async () =>
			{
				await Injection.Resolve<ICheckinStart>().MakePaymentWithAlias(PatNum, paymentData.PaymentNote, paymentData.PaymentAmount, paymentData.SelectedCreditCard.CreditCardNum);
			}, async (WebException webEx) =>
			{
				error = "A connection error occurred while submitting the payment. Make sure your device is connected to the Internet.";
			}, async (XamException xamEx) =>
			{
				error = xamEx.Message;
			}, async (Exception ex) =>
			{
				error = "An unknown error occurred while submitting the payment";
			});
			if (hadError)
			{
				Injection.Resolve<IToast>().ShowToastError(error);
				return;
			}
			Injection.Resolve<IToast>().ShowToastSuccess("Payment submitted for processing.");
			//Successfully submitted, navigate back if we were navigated to from the eClipboard.
			if(NavigationManager.Inst.GetRootNavigationPage() is CheckinChecklistPage)
			{
				await NavigationManager.Inst.PopAsync();
			}
		});
		public IAsyncCommand ManageCommand => SetCommandReentranceBlockAsync(() => ManageCommand, async () =>
		{
			// The manage popup starts from the current card list and the PayConnect-disabled flag.
			PatientPaymentManageVM vm = new PatientPaymentManageVM(PatNum, AccountData.ListCreditCardXs, AccountData.IsPayConnectDisabled);
			PatientPaymentManagePage page = new PatientPaymentManagePage(vm);
			await NavigationManager.Inst.PushPopupAsync(page);
			// Once the push completes, the card list is replaced by the popup's options, with an
			// empty list in place of null.
			AccountData.ListCreditCardXs = vm.ListCreditCardOptions ?? new List<XChargeCreditCardX>();
			bool result = vm.Result;
		});
		public IAsyncCommand<GridRow> OpenStatement => SetCommandReentranceBlockAsync<GridRow>(() => OpenStatement, async (GridRow gridRow) =>
		{
			// Payment rows carry no statement, so only statement rows open a document.
			if (gridRow.RowStatement == null)
			{
				return;
			}
			MobileDataByteX dataBytes = null;
			string error = null;
			bool hadError = !await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Retrieving Statement...",
			async () =>
			{
				dataBytes = await Injection.Resolve<ICheckinStart>().GetMobileDataByteDocument(gridRow.RowStatement.DocNum);
			}, async (WebException webEx) =>
			{
				error = "A connection error occurred while retrieving the statement. Make sure your device is connected to the Internet.";
			}, async (XamException xamEx) =>
			{
				error = xamEx.Message;
			}, async (Exception ex) =>
			{
				error = "An unknown error occurred while retrieving the statement";
			});
			if (hadError)
			{
				Injection.Resolve<IToast>().ShowToastError(error);
				return;
			}
			// The document arrives as base64 text. It is decoded to PDF bytes, saved in the app
			// cache under a name prefixed with the patient number, and shown in a web view popup.
			// OnPagePopped clears that cache.
			byte[] pdfStream = Convert.FromBase64String(dataBytes.RawBase64Data);
			string filePath = await StorageManager.TrySavePdfAsync($"{PatNum}_Statement_", pdfStream,DirectoryType.AppCache);
			await ViewManager.OpenWebViewPopup(filePath);
		});
		#region Command Logic
		/// <summary>
		/// Tries to refresh all account payment data. 
		/// </summary>
		private async Task<bool> TryRefreshData()
		{
			// On failure AccountData keeps its previous value.
			AccountPaymentDataX accountData = await TryGetAccountPaymentData(PatNum, PersistentProperties.GetClinicNumCur());
			if (accountData == null)
			{
				return false;
			}
			// The new data is stored before the payment check, so it is kept even when false is
			// returned below.
			AccountData = accountData;
			if (!AccountData.IsPaymentAllowed)
			{
				Injection.Resolve<IToast>().ShowToastError("Payments aren't enabled.");
				return false;
			}
			// The grid is rebuilt from scratch on each successful refresh.
			ListAccountGridRows = new List<GridRow>();
			ListPayments.ForEach(x =>
			{
				// Each payment row carries only the splits whose PayNum matches that payment.
				ListAccountGridRows.Add(new GridRow
				{
					RowType = GridRowType.Payment,
					Amt = x.PayAmt,
					Date = x.PayDate,
					Name = x.PatNamePayor,
					ListPaySplits = ListPaySplits.Where(split => split.PayNum == x.PayNum).ToList(),
					RowStatement = null,
					PayMethod = x.PayMethod
				});
			});
			ListStatements.ForEach(x =>
			{
				// Statement rows use the estimated balance as their amount and keep the statement
				// so OpenStatement can fetch its document.
				ListAccountGridRows.Add(new GridRow
				{
					RowType = GridRowType.Statement,
					Amt = x.BalanceEst,
					Date = x.DateSent,
					ListPaySplits = new List<PaySplitX>(),
					RowStatement = x,
					PayMethod = ""
				});
			});
			// Payment and statement rows are merged into one list sorted by date, newest first.
			ListAccountGridRows = ListAccountGridRows.OrderByDescending(x => x.Date).ToList();
			return true;
		}
		public async Task<bool> TryRefresh()
		{
			// Wraps the refresh in a loading page and reports whether it succeeded.
			await ShowLoadingPage("Refreshing...");
			bool hasRefreshed = await TryRefreshData();
			await HideLoadingPage();
			return hasRefreshed;
		}
		/// <summary>
		/// Returns null after showing an error toast on any failure, so callers must check for
		/// null.
		/// </summary>
		public async Task<AccountPaymentDataX> TryGetAccountPaymentData(long patNum, long clinicNum)
		{
			AccountPaymentDataX data = null;
			string error = null;
			bool hadError = !await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading account information...", async () =>
			{
				data = await Injection.Resolve<ICheckinStart>().GetPatientPaymentAccountData(patNum,clinicNum);
			}, async (WebException webEx) => 
			{
				error =	"A connection error occurred while loading payment details. Make sure your device is connected to the Internet.";
			},async (XamException xamEx) =>
			{
				error = xamEx.Message;
			}, async (Exception ex) => 
			{
				error = "An unknown error occurred while loading payment details.";
			});
			//Handle all of the error catching for our web method above.
			if(hadError)
			{
				Injection.Resolve<IToast>().ShowToastError(error);
				return null;
			}
			return data;
		}
		#endregion
		#endregion
		#region Overrides
		public override async Task OnPagePushed()
		{
			//Set the pat num at first, then try to refresh data
			if (!await ConnectionManager.Inst.TryRunWebSetPatient(this, PatNum) || !await TryRefreshData())
			{
				// The previous page's title is written to the service log to record where the user
				// came from.
				Page previousPage = NavigationManager.Inst.PeekPrevPage();
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
				RenneRen.EServiceLogEnumX.eServiceAction.UiPatientPayment,
				RenneRen.EServiceLogEnumX.eServiceType.Eclipboard,
				RenneRen.EServiceLogEnumX.FKeyType.None,
				PersistentProperties.GetClinicNumCur(),
				PatNum,
				0,
				PersistentProperties.LogSessionGuid,
				$"Navigated from: {previousPage.Title}");
				NavigationManager.Inst.GoToHomePage(false);
			}
		}
		public override async Task OnPagePopped()
		{
			//Clear all sheet data since we want to respect HIPAA concerns in case.
			await ODException.SwallowAnyException(async () =>
			{
				// Errors from clearing the cache are swallowed so the rest of the pop handling
				// still runs.
				await StorageManager.ClearDirectory(DirectoryType.AppCache);
			});
			//clear out all patient data
			if (!(NavigationManager.Inst.GetRootNavigationPage() is CheckinChecklistPage))
			{
				await ODException.SwallowAnyException(async () =>
				{
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				});
			}
			// If a SheetVM is on top once this page is gone, it is popped as well.
			if (NavigationManager.Inst.GetTopViewModel() is SheetVM)
			{
				await NavigationManager.Inst.PopAsync();
			}
		}
		#endregion
	}
	/// <summary>
	/// One row of the account grid, holding either a payment with its splits or a statement, as set
	/// by RowType.
	/// </summary>
	public class GridRow:ExtendedBindableObject
	{
		public DateTime Date { get; set; }
		public string Name { get; set; }
		public double Amt { get; set; }
		public GridRowType RowType { get; set; }
		public List<PaySplitX> ListPaySplits { get; set; }
		public StatementX RowStatement { get; set; }
		public string PayMethod { get; set; }
	}
}
