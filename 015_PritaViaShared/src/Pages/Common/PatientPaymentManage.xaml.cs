/*
 * A popup view model lets the user look through a patient's stored credit cards, delete the
 * selected one through a web call, or leave to add a new card on a web page. The constructor fills
 * the card list and selects the first card. A successful delete shrinks the local list and sets a
 * flag, which the done command turns into an OK result. The new-card command fetches a URL first
 * and closes the popup only when it got one.
 */
using System.Linq;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common {
	[PritaVia.Base.XamPage(PritaVia.Base.XamPageType.PatientPaymentManage, false)]
	public class PatientPaymentManageVM : PritaVia.Base.ViewModelBase {
		/// <summary>
		/// Set only after a successful delete, so that DoneCommand reports OK when at least one
		/// card was removed and Cancel otherwise.
		/// </summary>
		private bool _listCreditCardsChanged;

		public System.Collections.Generic.List<RenneRen.XChargeCreditCardX> ListCreditCardOptions {
			get => GetBindableProperty(() => ListCreditCardOptions, null);
			set => SetBindableProperty(() => ListCreditCardOptions, value);
		}

		public long PatNum {
			get => GetBindableProperty(() => PatNum, 0L);
			set => SetBindableProperty(() => PatNum, value);
		}

		public RenneRen.XChargeCreditCardX SelectedCard {
			get => GetBindableProperty(() => SelectedCard, (RenneRen.XChargeCreditCardX)null);
			set => SetBindableProperty(() => SelectedCard, value);
		}

		public bool IsNewCardVisible {
			get => GetBindableProperty(() => IsNewCardVisible, false);
			set => SetBindableProperty(() => IsNewCardVisible, value);
		}

		/// <summary>
		/// Stays Cancel unless DoneCommand runs after a delete.
		/// </summary>
		public PritaVia.Base.MessageBoxResult Result = PritaVia.Base.MessageBoxResult.Cancel;


		public PatientPaymentManageVM(long patNum, System.Collections.Generic.List<RenneRen.XChargeCreditCardX> listCreditCards, bool isNewCardVisible) {
			IsNewCardVisible = isNewCardVisible;
			this.PatNum = patNum;
			// With a null or empty list, the method returns early and leaves ListCreditCardOptions
			// and SelectedCard null, so DeleteCardCommand can only warn that no card is selected.
			if(listCreditCards.IsNullOrEmpty()) {
				Result = PritaVia.Base.MessageBoxResult.Cancel;
				PritaVia.Base.Injection.Resolve<PritaVia.Base.IToast>().ShowToastError("No cards found.", PritaVia.Base.ToastLength.Short);
				return;
			}
			ListCreditCardOptions = listCreditCards;
			SelectedCard = ListCreditCardOptions.First();
		}

		public PritaVia.Base.IAsyncCommand DeleteCardCommand => SetCommandReentranceBlockAsync(() => DeleteCardCommand, async () => {
			if(SelectedCard == null){
				PritaVia.Base.Injection.Resolve<PritaVia.Base.IToast>().ShowToastWarning("No card selected.", PritaVia.Base.ToastLength.Short);
				return;
			}
			// Only a reply of "Yes" goes on to delete the card.
			if(!string.Equals((await PritaVia.Base.NavigationManager.Inst.ShowInputBox("Are you sure you would like to delete the selected card? Please type \"Yes\" to confirm.", PritaVia.Base.InputBoxMode.Text))?.Trim(), "Yes", System.StringComparison.OrdinalIgnoreCase)){
				return;
			}
			string error = null;
			// When the web call fails, one of the handlers sets error, the toast shows it, and the
			// local list stays as it was.
			if(!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Deleting Card...", async () => {
				await PritaVia.Base.Injection.Resolve<PritaVia.Shared.eClipboard.Patient.ICheckinStart>().DeleteCreditCard(PatNum, SelectedCard.CreditCardNum);
			}, async webEx => {
				error = "A connection error occurred while deleting the card. Make sure your device is connected to the Internet.";
			}, async xamEx => {
				error = xamEx.Message;
			}, async ex => {
				error = "An unknown error occurred while deleting the card.";
			}))
			{
				PritaVia.Base.Injection.Resolve<PritaVia.Base.IToast>().ShowToastError(error, PritaVia.Base.ToastLength.Short);
				return;
			}
			// Builds a new list without the selected card, so the setter gets a fresh instance.
			// For example, deleting the second of three cards leaves two, and the first of those
			// becomes selected.
			ListCreditCardOptions = ListCreditCardOptions.FindAll(x => x != SelectedCard);
			_listCreditCardsChanged = true;
			// Once the last card is gone, the selection clears and the success toast is skipped.
			if(ListCreditCardOptions.Count == 0){
				SelectedCard = null;
				return;
			}
			else{
				SelectedCard = ListCreditCardOptions.First();
			}
			PritaVia.Base.Injection.Resolve<PritaVia.Base.IToast>().ShowToastSuccess("Card Deleted.", PritaVia.Base.ToastLength.Short);
		});

		public PritaVia.Base.IAsyncCommand DoneCommand => SetCommandReentranceBlockAsync(() => DoneCommand, async () => {
			// For example, deleting one card and pressing done gives OK, while pressing done
			// without a delete gives Cancel.
			Result = _listCreditCardsChanged ? PritaVia.Base.MessageBoxResult.OK : PritaVia.Base.MessageBoxResult.Cancel;
			await PritaVia.Base.NavigationManager.Inst.PopPopupAsync();
		});

		public PritaVia.Base.IAsyncCommand NewCardCommand => SetCommandReentranceBlockAsync(() => NewCardCommand, async () => {
			string hpfResult = await TryGetHpfUrlForCreditCardAlias();
			// A null result means the fetch failed, and its error toast has already shown, or no
			// URL came back. In either case the popup stays open.
			if(hpfResult==null){
				return;
			}
			await PritaVia.Base.NavigationManager.Inst.PopPopupAsync();
			await PritaVia.Shared.eClipboard.ViewManager.OpenNonODWebView(hpfResult, true);
		});

		private async System.Threading.Tasks.Task<string> TryGetHpfUrlForCreditCardAlias() {
			string data= null;
			string error = null;
			// data stays null on failure, and the caller treats null as a signal to stop.
			if(!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading account information...", async () => {
				data = await PritaVia.Base.Injection.Resolve<PritaVia.Shared.eClipboard.Patient.ICheckinStart>().GetHpfUrlForCreditCardAlias(PatNum);
			}, async webEx => { 
				error = "A connection error occurred while loading payment details. Make sure your device is connected to the Internet.";
			}, async xamEx => { 
				error = xamEx.Message;
			}, async ex => { 
				error = "An unknown error occurred while loading payment details.";
			})) {
				PritaVia.Base.Injection.Resolve<PritaVia.Base.IToast>().ShowToastError(error, PritaVia.Base.ToastLength.Short);
			}
			return data;
		}
	}
}
