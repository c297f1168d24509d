using PritaVia.Base;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb {
	//Code behind file with partial class must be derived from the base class or the partial class must be manually
	//added to xaml file
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationListView : ContentViewBase {
		public SmsConversationListView() {
			this.InitializeComponent();

			this.BindingContextChanged += SmsConversationListView_BindingContextChanged;
		}

		private void SmsConversationListView_BindingContextChanged(object sender, EventArgs e) {
			if (BindingContext != null) {
				SmsConversationListVM vm = BindingContext as SmsConversationListVM;
				if (vm != null) {
					// Composing a new conversation drops the search bar's focus first; the action
					// is set again on each new view model.
					vm.OnComposeNewAction = new System.Action(() => {
						_searchBar.Unfocus();
					});
				}
			}
		}

		private void ConversationListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e) {
			if (Device.RuntimePlatform == Device.Android)
				return; //This is only needed for the IOS platform because of a bug with forms
			// Nothing to unfocus while the list is empty or its source isn't a sequence; an empty
			// list also makes the row check below meaningless.
			if (ConversationListView.ItemsSource == null || ((ConversationListView.ItemsSource as IEnumerable<object>)?.IsNullOrEmpty() ?? true))
				return;

			// Row 0 scrolling out of view means the user has scrolled down, so the search bar's
			// cursor is dropped.
			if (e.ItemIndex == 0) {
				//Remove the cursor 
				_searchBar.Unfocus();
			}
		}
	}
}
