/*
 * Keeps a message list scrolled to the right place as a conversation is used. Tapping the list
 * hides the keyboard, and focusing the text entry scrolls to the newest message after a short
 * delay. When an SmsConversationVM becomes the binding context, its callbacks are wired to scroll
 * down after a send, reset scrolling when a conversation is set, and jump to a requested index.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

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

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

            if (BindingContext is SmsConversationVM viewModel) {
                SetViewModelEvents(viewModel);
            }
        }

        public void SetViewModelEvents(SmsConversationVM viewModel) {
            // Plain assignment replaces any callbacks set before, so only the view bound last
            // reacts to this view model.
            viewModel.OnItemSent = () => ScrollToBottom();
            viewModel.OnConversationSet = () => MessagesListView.DoResetScroll = true;
            viewModel.OnScroll = index => ScrollToItem(index);
        }

        private void SmsInput_Focused(object sender, FocusEventArgs e) {
            // Returning false makes the timer fire only once, 250 ms after focus.
            Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
                ScrollToBottom();
                return false;
            });
        }

        private void ScrollToBottom() {
            if (MessagesListView.ItemsSource != null) {
                IEnumerable<object> items = MessagesListView.ItemsSource.Cast<object>();
                // Lists of one item are not scrolled; at least two are needed.
                if (!items.IsNullOrEmpty() && items.Count() > 1) {
                    MessagesListView.ScrollTo(items.Last(), ScrollToPosition.End, true);
                }
            }
        }

        private void ScrollToItem(int index) {
            if (MessagesListView.ItemsSource != null) {
                IEnumerable<object> items = MessagesListView.ItemsSource.Cast<object>();
                // The index must lie in 0 to Count-1, so with 5 items an index of 5 is ignored;
                // the item is shown at the top without animation.
                if (!items.IsNullOrEmpty() && (items.Count() > 1) && (index < items.Count()) && (index >= 0)) {
                    MessagesListView.ScrollTo(items.ElementAt(index), ScrollToPosition.Start, false);
                }
            }
        }
    }
}
