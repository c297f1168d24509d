/*
 * Drives a popup where a patient manages saved credit cards: deleting one or starting the flow to
 * add a new one. The constructor seeds the bound card list and selects its first entry.
 * DeleteCardCommand asks for a typed confirmation, calls the web service, then removes the card
 * locally and raises a private changed flag. DoneCommand turns that flag into the public Result
 * before closing the popup, so code reading Result afterwards can tell whether any card was
 * deleted. NewCardCommand fetches a hosted form URL first, and closes the popup and opens the web
 * view only when a URL came back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

using WeldaNex;

using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Shared.Pages.Common
{
	using ViewManager = PritaVia.Shared.eClipboard.ViewManager;
    [XamPage(20, false)]
    public class PatientPaymentManageVM: ViewModelBase
    {
        #region Bindable Properties
        #region Bound to PatientPageManage Control
        #region VisibleViews
        /// <summary>
        /// Stays null when the constructor receives a null or empty list. SelectedCard then also
        /// stays null, so the delete guard below stops with a warning.
        /// </summary>
        public List<XChargeCreditCardX> ListCreditCardOptions
        {
            get => GetBindableProperty(() => ListCreditCardOptions, null);
            set => SetBindableProperty(() => ListCreditCardOptions, value);
        }

        public long PatNum
        {
            get => GetBindableProperty(() => PatNum, 0);
            set => SetBindableProperty(() => PatNum, value);
        }

        public XChargeCreditCardX SelectedCard
        {
            get => GetBindableProperty(() => SelectedCard, null);
            set => SetBindableProperty(() => SelectedCard, value);
        }

        public bool IsNewCardVisible
        {
            get => GetBindableProperty(() => IsNewCardVisible, false);
            set => SetBindableProperty(() => IsNewCardVisible, value);
        }
        #endregion
        #endregion
        #endregion

        #region Commands
        public IAsyncCommand DeleteCardCommand => SetCommandReentranceBlockAsync(() => DeleteCardCommand, async () =>
        {
            // Covers both a popup opened with no cards and one whose last card was already
            // deleted.
            if (SelectedCard == null)
            {
                Injection.Resolve<IToast>().ShowToastWarning("No card selected.", ToastLength.Long);
                return;
            }

            // Only a reply of "Yes" confirms the delete.
            // Cancelling, leaving it blank or typing anything else aborts.
            if (!string.Equals((await NavigationManager.Inst.ShowInputBox("Are you sure you would like to delete the selected card? Please type \"Yes\" to confirm."))?.Trim(), "Yes", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            string error = null;
            // The three handlers map a connection failure, an app exception carrying its own
            // message, and any other error to the text toasted below when the call returns false.
            if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Deleting Card...",
                async () => 
                {
                    await Injection.Resolve<PritaVia.Shared.eClipboard.Patient.ICheckinStart>().DeleteCreditCard(PatNum, SelectedCard.CreditCardNum); 
                },
                async (WebException webEx) => { error = "A connection error occurred while deleting the card. Make sure your device is connected to the Internet."; },
                async (XamException xamEx) => { error = xamEx.Message; },
                async (Exception ex) => { error = "An unknown error occurred while deleting the card."; }
                ))
            {
                Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
                return;
            }
            else
            {
                // FindAll returns a new list, so the property is reassigned rather than the bound
                // list being changed in place. Cards are matched by reference against
                // SelectedCard.
                ListCreditCardOptions = ListCreditCardOptions.FindAll(x => x != SelectedCard);
                // Read only by DoneCommand to decide Result.
                _listCreditCardsChanged = true;
                // Deleting the last card returns here, so that path shows no success toast and
                // writes no log entry.
                if (ListCreditCardOptions.Count == 0)
                {
                    SelectedCard = null;
                    return;
                }
            
                // Reselects the first remaining card. For example, deleting the first of three
                // cards selects what was the second.
                SelectedCard = ListCreditCardOptions.First();
                Injection.Resolve<IToast>().ShowToastSuccess("Card Deleted.", ToastLength.Long);

                await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                    EServiceLogEnumX.eServiceAction.ePaymentPortalDeleteCardPress,
                    EServiceLogEnumX.eServiceType.OnlinePaymentPortal,
                    EServiceLogEnumX.FKeyType.None,
                    PersistentProperties.GetClinicNumCur(),
                    PatNum,
                    0,
                    PersistentProperties.LogSessionGuid
                    );
            }
        });

        /// <summary>
        /// Set only after a successful delete and never cleared, so any delete during the popup's
        /// life yields OK.
        /// </summary>
        private bool _listCreditCardsChanged = false;

        /// <summary>
        /// Plain public field rather than a bindable property; it keeps Cancel unless DoneCommand
        /// sees a change.
        /// </summary>
        public MessageBoxResult Result = MessageBoxResult.Cancel;

        public IAsyncCommand DoneCommand => SetCommandReentranceBlockAsync(() => DoneCommand, async () =>
        {
            // Assigned before the popup is popped, so Result is final by the time the popup
            // closes.
            Result = _listCreditCardsChanged ? MessageBoxResult.OK : MessageBoxResult.Cancel;
            await NavigationManager.Inst.PopPopupAsync();

            await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                  EServiceLogEnumX.eServiceAction.ePaymentPortalDoneButtonPress,
                  EServiceLogEnumX.eServiceType.OnlinePaymentPortal,
                  EServiceLogEnumX.FKeyType.None,
                  PersistentProperties.GetClinicNumCur(),
                  PatNum,
                  0,
                  PersistentProperties.LogSessionGuid
                  );
        });

        public IAsyncCommand NewCardCommand => SetCommandReentranceBlockAsync(() => NewCardCommand, async () =>
        {
            // A null result means the lookup failed, and any error has already been toasted, so
            // the command just stops with the popup still open.
            string hpfResult = await TryGetHpfUrlForCreditCardAlias();
            if (hpfResult is null)
            {
                return;
            }

            // The popup is closed before the web view opens, so the hosted form is not shown
            // beneath it.
            await NavigationManager.Inst.PopPopupAsync();
            await ViewManager.OpenNonODWebView(hpfResult, true, "", false);

            await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                EServiceLogEnumX.eServiceAction.ePaymentPortalAddCardPress,
                EServiceLogEnumX.eServiceType.OnlinePaymentPortal,
                EServiceLogEnumX.FKeyType.None,
                PersistentProperties.GetClinicNumCur(), 
                PatNum,
                0,
                PersistentProperties.LogSessionGuid
                );
        });
        #endregion

        public PatientPaymentManageVM(long patNum, List<XChargeCreditCardX> listCreditCards, bool isNewCardVisible)
        {
            IsNewCardVisible = isNewCardVisible;
            PatNum = patNum;

            // With no cards, an error toast is shown but the popup state is still built.
            // ListCreditCardOptions and SelectedCard keep their null defaults.
            if (listCreditCards.IsNullOrEmpty())
            {
                Result = MessageBoxResult.Cancel;
                Injection.Resolve<IToast>().ShowToastError("No cards found.", ToastLength.Long);
            }
            else
            {
                ListCreditCardOptions = listCreditCards;
                SelectedCard = ListCreditCardOptions.First();
            }
        }

        /// <summary>
        /// Returns the URL text on success, or null after toasting the error on failure. A null
        /// returned by the service itself also reaches the caller as null, with no toast.
        /// </summary>
        private async Task<string> TryGetHpfUrlForCreditCardAlias()
        {
            string data = null;
            string error = null;
            if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading account information...",
                async () => { data = await Injection.Resolve<PritaVia.Shared.eClipboard.Patient.ICheckinStart>().GetHpfUrlForCreditCardAlias(PatNum); },
                async (WebException webEx) => { error = "A connection error occurred while loading payment details. Make sure your device is connected to the Internet."; },
                async (XamException xamEx) => { error = xamEx.Message; },
                async (Exception ex) => { error = "An unknown error occurred while loading payment details."; }
                ))
            {
                Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
            }
            return data;
        }
    }
}
