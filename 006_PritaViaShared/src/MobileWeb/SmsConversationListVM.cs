/*
 * View model for a searchable, paged list of SMS conversations, with list loading handed to
 * SmsManager and page opening to SmsManager and NavigationManager. Each bindable property keeps
 * its value through GetBindableProperty/SetBindableProperty with a default, and this class never
 * assigns ListConversations itself. The _isOpeningPage flag, shared by selection and compose,
 * drops further taps while one page is opening. Search changes and load-more both call
 * LoadConversationListFromCache with the current SearchText.
 */
using System;
using Xamarin.Forms;
using System.Linq.Expressions;
using PritaVia.Base;
using SmsComposeNewPage = PritaVia.Shared.eClipboard.Staff.SmsComposeNewPage;

namespace PritaVia.Shared.MobileWeb
{
    public class SmsConversationListVM : ViewModelBase
    {
        public string SearchText
        {
            get { return GetBindableProperty(() => SearchText, null); }
            set { SetBindableProperty(() => SearchText, value); }
        }

        public bool IsListFullyVisible
        {
            get { return GetBindableProperty(() => IsListFullyVisible, false); }
            set { SetBindableProperty(() => IsListFullyVisible, value); }
        }

        public int ItemsPerPage => SmsManager.Inst.NumberItemsInListPage;

        public CustomObservableCollection<ConversationItem> ListConversations
        {
            get { return GetBindableProperty(() => ListConversations, new CustomObservableCollection<ConversationItem>()); }
            set { SetBindableProperty(() => ListConversations, value); }
        }

        /// <summary>
        /// The getter always returns null and the setter only raises a change notice, so the view
        /// model never holds a selection.
        /// </summary>
        public ConversationItem SelectedConversation { get => null;
            set { RaisePropertyChanged(() => SelectedConversation); } }

        public Action OnComposeNewAction;
        private string _previousSearchText = "";
        private bool _isOpeningPage;


        public SmsConversationListVM()
        {

        }

        public IAsyncCommand<ConversationItem> OnSelectedConversationCommand => SetCommandReentranceBlockAsync(() => OnSelectedConversationCommand,
            async (conversation) =>
            {
                // A null item, or a tap while a page is already opening, is ignored.
                if (conversation == null || _isOpeningPage)
                    return;

                _isOpeningPage = true;

                // Marking the item read and opening its page run together, so navigation does not
                // wait for the stored update.
                await TaskEx.WhenAll(
                    async () =>
                    {
                        if (!conversation.IsRead)
                        {
                            conversation.IsRead = true;
                            await DataInterfaceAbs<ConversationItem>.Update(conversation);
                        }
                    },
                    async () =>
                    {
                        await SmsManager.Inst.OpenConversationPage(conversation);
                        // The flag is cleared once the page has opened, whether or not the read
                        // update has finished.
                        _isOpeningPage = false;
                    }
                );
            }
        );

        public IAsyncCommand ComposeCommand => SetCommandReentranceBlockAsync(() => ComposeCommand, async () =>
        {
            if(_isOpeningPage)
                return;

            _isOpeningPage = true;
            OnComposeNewAction?.Invoke();
            await NavigationManager.Inst.PushModalAsync(new SmsComposeNewPage(), false);
            _isOpeningPage = false;
        });

        public IAsyncCommand SearchTextChanged => SetCommandReentranceAllowAsync(() => SearchTextChanged, async () =>
        {
            // Skips reloading when the text is unchanged or when old and new are both blank: "" to
            // "  " or null to "" loads nothing.
            if (SearchText == _previousSearchText || (string.IsNullOrWhiteSpace(SearchText) && string.IsNullOrWhiteSpace(_previousSearchText)))
                return;

            _previousSearchText = SearchText;
            // Passes no anchor item and true, unlike load-more, which passes the last shown item
            // and false.
            await SmsManager.Inst.LoadConversationListFromCache(null, true, SearchText);
        });

        public IAsyncCommand LoadMoreConversationsCommand => SetCommandReentranceAllowAsync(() => LoadMoreConversationsCommand,
            async () =>
            {
                // The last conversation now shown is the anchor, and the same search filter is
                // kept.
                await SmsManager.Inst.LoadConversationListFromCache(ListConversations[ListConversations.Count - 1], false, SearchText);
            }
        );
    }
}
