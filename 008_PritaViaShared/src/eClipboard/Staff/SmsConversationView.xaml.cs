using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsConversationView : ContentViewBase {
        public SmsConversationView() {
            InitializeComponent();
            //Auto hide keyboard if user taps on the list view
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => { SmsInput.HideKeyboard(); };
            MessagesListView.GestureRecognizers.Add(tapGestureRecognizer);
            // Focus, not text change, triggers the scroll, so it runs once per keyboard opening.
            SmsInput.SmsEntry.Focused += SmsInput_Focused;
        }

        public void SetViewModelEvents(SmsConversationVM viewModel) {
            //Let the list view know to hard scroll to the bottom after an item is sent
            viewModel.OnItemSent = () => {
                ScrollToBottom();
            };
            //Notify the list view that hard scroll needs to happen on next item added
            //(This is for when we switch conversation and need to scroll to bottom)
            viewModel.OnConversationSet = () => {
                // Only sets a flag; the list does the scroll itself when the next item is added,
                // since the new conversation's items are not loaded yet.
                MessagesListView.DoResetScroll = true;
            };
        }

        //Scroll to the bottom when the keyboard appears
        private void SmsInput_Focused(object sender, FocusEventArgs e) {
			void InvokeScrollToBottom() => ScrollToBottom();

			// The 250 ms delay lets the keyboard finish showing and the list resize before
			// scrolling; scrolling at once would land short of the last message. Returning false
			// runs the timer only once.
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
                InvokeScrollToBottom();
                return false;
            });
        }

        //Scroll to bottom in the chat conversation
        private void ScrollToBottom() {
            if(MessagesListView.ItemsSource != null) {
                IEnumerable<object> chatMessageItems = MessagesListView.ItemsSource.Cast<object>();
                // Lists with zero or one message are never scrolled, because there is nothing
                // above the last item to scroll past.
                if (!chatMessageItems.IsNullOrEmpty() && chatMessageItems.Count() > 1) {
                    MessagesListView.ScrollTo(chatMessageItems.Last(), ScrollToPosition.End, true);
                }
            }
        }
    }
}
