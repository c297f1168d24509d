/*
 * Searchable list of SMS conversations. Selecting one marks it read and saves it while its view
 * opens, composing opens a modal page, and search or scrolling reloads from cache through
 * SmsManager. The _isOpeningPage flag is shared by both commands, so neither starts while a page
 * is opening.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(31)]
	public class SmsConversationListVM:ViewModelSearchBase<ConversationItem> {

		private bool _isOpeningPage = false;
		public IAsyncCommand<ConversationItem> OnSelectedConversationCommand => SetCommandReentranceBlockAsync(() => OnSelectedConversationCommand, async (conversation) => {
			if(conversation is null || _isOpeningPage) {
				return;
			}
			_isOpeningPage = true;

			// Both delegates run concurrently; the flag is cleared by the view-opening one, not
			// after the read update.
			await TaskEx.WhenAll(
				async () => {
                    if (!conversation.IsRead) {
                        conversation.IsRead = true;
						await DataInterfaceAbs<ConversationItem>.Update(conversation);
					}
				},
				async () => {
					await SmsManager.Inst.InitConversationView(conversation, false);
					_isOpeningPage = false;
				}
			);
		});

		public IAsyncCommand ComposeCommand => SetCommandReentranceBlockAsync(() => ComposeCommand, async () => {
			if (_isOpeningPage) {
				return;
			}
			_isOpeningPage = true;
			// The callback fires before the modal is pushed.
			OnComposeNewAction?.Invoke();
			await NavigationManager.Inst.PushModalAsync(new SmsComposeNewPage(), false);
			_isOpeningPage = false;

		});



		public override async Task InfiniScrollTask() {
			// Passes the current last item and false, unlike Search, which passes null and true.
			await SmsManager.Inst.LoadConversationListFromCache(ListItems[ListItems.Count - 1],false, SearchText);
		}

		public override async Task SearchCommandTask() {
			await Search();
		}

		public override async Task SearchTextChangeTask() {
			await Search();
		}

		public int MaxItemsPerSearch { get => GetBindableProperty(() => MaxItemsPerSearch, 25); set => SetBindableProperty(()=>MaxItemsPerSearch,value); }

		private async Task Search() {
			// Returns without reloading when the text is unchanged or when both old and new texts
			// are blank, so going from "" to "  " does nothing.
			if (SearchText == PreviousSearchText || (string.IsNullOrWhiteSpace(SearchText) && string.IsNullOrWhiteSpace(PreviousSearchText))) { return; }
			PreviousSearchText = SearchText;
			await SmsManager.Inst.LoadConversationListFromCache(null, true, SearchText);
		}

		public Action OnComposeNewAction = null;

	}
}
