/*
 * Shows an SMS conversation as a message list above an input box. Tapping the list hides the
 * keyboard, and focusing the entry scrolls to the newest message after a short delay.
 * SetViewModelEvents must be called to hook the view model's send and conversation-change
 * callbacks into scrolling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationView : ContentViewBase {

		public SmsConversationView() {
			InitializeComponent();
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (sender, e) => {
				SmsInput.HideKeyboard();
			};
			MessagesListView.GestureRecognizers.Add(tapGestureRecognizer);

			SmsInput.SmsEntry.Focused += SmsInput_Focused;
		}

		/// <summary>
		/// Assigns rather than adds the callbacks, so any handlers set earlier on this view model
		/// are replaced.
		/// </summary>
		public void SetViewModelEvents(SmsConversationVM viewModel) {
			viewModel.OnItemSent = () => ScrollToBottom();
			viewModel.OnConversationSet = () => MessagesListView.DoResetScroll = true;
		}

		private void SmsInput_Focused(object sender, FocusEventArgs e) {
			// Returning false makes the timer fire only once.
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
				ScrollToBottom();
				return false;
			});
		}

		private void ScrollToBottom() {
			if(MessagesListView.ItemsSource != null) {
				IEnumerable<object> itemsSource = MessagesListView.ItemsSource.Cast<object>();
				// Lists of zero or one item are not scrolled; with five messages, the fifth is
				// scrolled to the bottom edge with animation.
				if(!itemsSource.IsNullOrEmpty() && itemsSource.Count() > 1) {
					MessagesListView.ScrollTo(itemsSource.Last(), ScrollToPosition.End, true);
				}
			}
		}
	}
}
