/*
 * Drives a searchable SMS conversation list: selecting a conversation marks it read and opens its
 * view, compose opens a modal page, and search and infinite scroll reload from the SmsManager
 * cache. Both commands share _isOpeningPage, so neither starts while the other is opening a page.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using WeldaNex;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(31)]
	public class SmsConversationListVM : ViewModelSearchBase<ConversationItem> {
		bool _isOpeningPage;
		public Action OnComposeNewAction;

		#region Bindable Properties

		public IAsyncCommand<ConversationItem> OnSelectedConversationCommand {
			get { 
				return SetCommandReentranceBlockAsync(() => OnSelectedConversationCommand, async (conversation) => {
					if(conversation == null || _isOpeningPage) return; 

					_isOpeningPage = true;
					await TaskEx.WhenAll(
						async () => {
							if(!conversation.IsRead) {
								conversation.IsRead = true;
								await DataInterfaceAbs<ConversationItem>.Update(conversation);
							}
						},
						async () => {
							await SmsManager.Inst.InitConversationView(conversation, false);

							// The flag clears only once the view is initialised; the read update
							// runs alongside and is not waited on here.
							_isOpeningPage = false;
						}
					);
				});
			}
		}

		public IAsyncCommand ComposeCommand {
			get { 
				return SetCommandReentranceBlockAsync(() => ComposeCommand, async () => {
					if(_isOpeningPage) return; 
					_isOpeningPage = true;

					OnComposeNewAction?.Invoke();
					await NavigationManager.Inst.PushModalAsync(new SmsComposeNewPage(), false);

					_isOpeningPage = false;
				});
			}
		}

		#endregion

		public override async Task InfiniScrollTask() {
			// Unlike Search, passes the last loaded item and false instead of null and true, with
			// the current SearchText.
			await SmsManager.Inst.LoadConversationListFromCache(ListItems[ListItems.Count - 1], false, SearchText);
		}

		public override async Task SearchCommandTask() {
			await Search();
		}

		public override async Task SearchTextChangeTask() {
			await Search();
		}
		public int MaxItemsPerSearch {
			get { return GetBindableProperty(() => MaxItemsPerSearch, 25); }
			set { SetBindableProperty(() => MaxItemsPerSearch, value); }
		}

		async Task Search() {
			// Blank old and new text count as unchanged, so going from null to whitespace triggers
			// no reload.
			if(SearchText == PreviousSearchText || (string.IsNullOrWhiteSpace(SearchText) && string.IsNullOrWhiteSpace(PreviousSearchText))) return;
			PreviousSearchText = SearchText;

			await SmsManager.Inst.LoadConversationListFromCache(null, true, SearchText);
		}
	}


}
