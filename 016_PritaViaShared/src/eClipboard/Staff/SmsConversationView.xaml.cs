/*
 * Keeps an SMS conversation's message list scrolled to the right place. The constructor makes a
 * tap on the list hide the keyboard, and makes focusing the entry trigger a delayed scroll to the
 * bottom. When the binding context becomes an SmsConversationVM, the view puts callbacks on it, so
 * the view model can ask for a scroll after a send, a scroll reset or a jump to an item.
 */
using System;
using System.Linq;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsConversationView : ContentViewBase
    {
        public SmsConversationView()
        {
            InitializeComponent();

            MessagesListView.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command((param) => SmsInput.HideKeyboard()) });
            SmsInput.SmsEntry.Focused += SmsInput_Focused;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Other binding contexts are ignored, so no callbacks are installed for them.
            if (BindingContext is SmsConversationVM viewModel)
            {
                SetViewModelEvents(viewModel);
            }
        }

        public void SetViewModelEvents(SmsConversationVM viewModel)
        {
            // Each assignment replaces any earlier callback, so only the most recently bound view
            // responds.
            viewModel.OnItemSent = () =>
            {
                ScrollToBottom();
            };

            viewModel.OnConversationSet = () =>
            {
                MessagesListView.DoResetScroll = true;
            };

            viewModel.OnScroll = (index) =>
            {
                ScrollToItem(index);
            };
        }

        private void SmsInput_Focused(object sender, FocusEventArgs e)
        {
            // Returning false makes the timer fire once, scrolling 250 ms after focus.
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
                var messages = MessagesListView.ItemsSource.Cast<object>();
                // A single message is never scrolled to; with two messages the list scrolls to the
                // second.
                if (!messages.IsNullOrEmpty() && messages.Count() > 1)
                {
                    var lastMessage = messages.Last();
                    MessagesListView.ScrollTo(lastMessage, ScrollToPosition.End, animated: true);
                }
            }
        }

        private void ScrollToItem(int index)
        {
            if (MessagesListView.ItemsSource != null)
            {
                var messages = MessagesListView.ItemsSource.Cast<object>();
                // The index must fall within 0 to Count-1 and the list must hold at least two
                // items; for example, index 5 with 5 messages is skipped.
                if (!messages.IsNullOrEmpty() && messages.Count() > 1 && index < messages.Count() && index >= 0)
                {
                    MessagesListView.ScrollTo(messages.ElementAt(index), ScrollToPosition.MakeVisible, animated: false);
                }
            }
        }
    }
}
