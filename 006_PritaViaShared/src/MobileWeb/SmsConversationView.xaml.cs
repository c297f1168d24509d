/*
 * Keeps a Xamarin.Forms message list scrolled to its last item, both when the view model reports a
 * sent item and 250 ms after the SMS entry gains focus. Tapping the list hides the keyboard.
 * SetViewModelEvents must be called with the view model for the sent-item and conversation-set
 * callbacks to take effect.
 */
using System;
using System.Linq;

using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationView : PritaVia.Base.ContentViewBase {
		public SmsConversationView() {
			InitializeComponent();

            TapGestureRecognizer MessageListTapper = new TapGestureRecognizer();
            MessageListTapper.Tapped += new EventHandler((object sender, EventArgs e) => {
                SmsInput.HideKeyboard();
            });
            
            MessagesListView.GestureRecognizers.Add(MessageListTapper);
            SmsInput.SmsEntry.Focused += SmsInput_Focused;
        }

        /// <summary>
        /// The callbacks are assigned rather than added, so they replace any earlier handlers on
        /// that view model.
        /// </summary>
        public void SetViewModelEvents(SmsConversationVM viewModel) {
            viewModel.OnItemSent = new Action(() => {
                ScrollToBottom();
            });

            viewModel.OnConversationSet = new Action(() => {
                MessagesListView.DoResetScroll = true;
            });
        }

        private void SmsInput_Focused(object sender, FocusEventArgs e) {
            // Returning false makes the timer fire only once per focus.
            Device.StartTimer(
                TimeSpan.FromMilliseconds(250),
                () => {
                    ScrollToBottom();

                    return false;
                });
        }

        private void ScrollToBottom() {
            if( MessagesListView.ItemsSource != null ) {
                var messageList = MessagesListView.ItemsSource.Cast<Object>();

                // A list with exactly one item is not scrolled, and the cast sequence is
                // enumerated again by each check and by Last.
                if( !messageList.IsNullOrEmpty() && messageList.Count() > 1)
                    MessagesListView.ScrollTo(messageList.Last(), ScrollToPosition.End, true);
            }
        }
	}
}
