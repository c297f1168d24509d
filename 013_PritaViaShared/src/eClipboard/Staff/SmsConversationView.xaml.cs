/*
 * Connects a chat-style message list and an SMS entry box to scrolling and keyboard behaviour.
 * Tapping the list hides the keyboard, and focusing the entry scrolls to the newest message after
 * a short delay. SetViewModelEvents hands the view model callbacks that scroll the list, so it
 * must be called before the view model raises them.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using System.Linq;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsConversationView : ContentViewBase
    {
        public SmsConversationView()
        {
            InitializeComponent();
            var gestureListView = new TapGestureRecognizer();
            gestureListView.Tapped += (sender, e) =>
            {
                SmsInput.HideKeyboard();
            };
            MessagesListView.GestureRecognizers.Add(gestureListView);

            SmsInput.SmsEntry.Focused += SmsInput_Focused;
        }

        public void SetViewModelEvents(SmsConversationVM viewModel)
        {
            viewModel.OnItemSent = () => ScrollToBottom();
            viewModel.OnConversationSet = () => MessagesListView.DoResetScroll = true;
            viewModel.OnScroll = (index) => ScrollToItem(index);
        }

        private void SmsInput_Focused(object sender, FocusEventArgs e)
        {
            // Returning false makes the timer run only once, so the scroll fires a single time 250
            // ms after focus.
            Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
            {
                ScrollToBottom();
                return false;
            });
        }

        private void ScrollToBottom()
        {
            if (MessagesListView.ItemsSource != null)
            {
                var list = MessagesListView.ItemsSource.Cast<object>();
                // Lists with zero or one item are never scrolled, and Count() walks the whole
                // sequence each call.
                if (!list.IsNullOrEmpty() && list.Count() > 1)
                {
                    MessagesListView.ScrollTo(list.Last(), ScrollToPosition.End, true);
                }
            }
        }

        private void ScrollToItem(int index)
        {
            if (MessagesListView.ItemsSource != null)
            {
                var list = MessagesListView.ItemsSource.Cast<object>();
                // For three items, only index 0 to 2 scrolls, and index 3 is ignored.
                if (!list.IsNullOrEmpty() && list.Count() > 1 && index < list.Count())
                {
                    MessagesListView.ScrollTo(list.ElementAt(index), ScrollToPosition.Start, false);
                }
            }
        }
    }
}
