/*
 * Provides a view for an SMS conversation: tapping the message list hides the keyboard, and
 * focusing the SMS entry scrolls the list down. When the binding context becomes an
 * SmsConversationVM, the view hands that view model callbacks for scrolling to the bottom,
 * resetting the scroll and jumping to an index. Both scroll helpers enumerate ItemsSource and act
 * only when it holds at least two items.
 */
using PritaVia.Base;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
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

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                SmsInput.HideKeyboard();
            };
            MessagesListView.GestureRecognizers.Add(tapGestureRecognizer);

            SmsInput.SmsEntry.Focused += SmsInput_Focused;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is SmsConversationVM viewModel)
            {
                SetViewModelEvents(viewModel);
            }
        }

        /// <summary>
        /// Plain assignment replaces any callbacks previously set on this view model instead of
        /// adding to them.
        /// </summary>
        public void SetViewModelEvents(SmsConversationVM viewModel)
        {
            viewModel.OnItemSent = () => ScrollToBottom();

            viewModel.OnConversationSet = () => MessagesListView.DoResetScroll = true;

            viewModel.OnScroll = (index) => ScrollToItem(index);
        }

        private void SmsInput_Focused(object sender, FocusEventArgs e)
        {
            // Returning false stops the timer after its first run, so the scroll happens once, 250
            // ms after the focus.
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
                var source = MessagesListView.ItemsSource.Cast<object>();
                // A one-item list is never scrolled; the count must be 2 or more.
                if (!source.IsNullOrEmpty() && source.Count() > 1)
                {
                    MessagesListView.ScrollTo(source.Last(), ScrollToPosition.End, true);
                }
            }
        }

        private void ScrollToItem(int index)
        {
            if (MessagesListView.ItemsSource != null)
            {
                var source = MessagesListView.ItemsSource.Cast<object>();
                // With 5 items, indexes 0 to 4 scroll; 5 or -1 are ignored. This jump lands the
                // item at the top without animation.
                if (!source.IsNullOrEmpty() && source.Count() > 1 && index < source.Count() && index >= 0)
                {
                    MessagesListView.ScrollTo(source.ElementAt(index), ScrollToPosition.Start, false);
                }
            }
        }
    }
}
