/*
 * Code-behind for an SMS conversation view that keeps the message list scrolled to the right place
 * and hides the keyboard when the list is tapped. When its binding context becomes an
 * SmsConversationVM, it hands that view model three callbacks. After a message is sent, it scrolls
 * to the bottom, and when a conversation is loaded it sets a reset flag on the list. It also
 * scrolls to whatever index the view model requests. Focusing the text entry also scrolls to the
 * bottom, after a short delay.
 */
using PritaVia.Base;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsConversationView : ContentViewBase
    {
        public SmsConversationView()
        {
            InitializeComponent();

            //Hide the keyboard if it open when the user taps somewhere in the messages listview.
            var tappedGesture = new TapGestureRecognizer();
            tappedGesture.Tapped += (s, e) =>
            {
                SmsInput.HideKeyboard();
            };
            MessagesListView.GestureRecognizers.Add(tappedGesture);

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

        public void SetViewModelEvents(SmsConversationVM viewModel)
        {
            // Assigned with = rather than +=, so each binding replaces any callbacks the view
            // model already held, and only the most recently bound view receives them.
            viewModel.OnItemSent = () =>
            {
                ScrollToBottom();
            };

            viewModel.OnConversationSet = () =>
            {
                // Only raises the list's reset flag; no scrolling happens here.
                MessagesListView.DoResetScroll = true;
            };

            viewModel.OnScroll = (index) =>
            {
                ScrollToItem(index);
            };
        }

        private void SmsInput_Focused(object sender, FocusEventArgs e)
        {
            //Scroll to bottom after a delay so that the listview has time to adjust to the change and scroll properly
            Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
            {
                ScrollToBottom();
                
                //Return false to not repeat timer
                return false;
            });
        }

        private void ScrollToBottom()
        {
            if(MessagesListView.ItemsSource != null)
            {
                var items = (MessagesListView.ItemsSource.Cast<object>());

                // Lists with zero or one item are left as they are; with three messages, the third
                // is animated to the end of the viewport.
                if (!items.IsNullOrEmpty() && items.Count() > 1)
                {
                    MessagesListView.ScrollTo(items.Last(), ScrollToPosition.End, true);
                }
            }
        }

        private void ScrollToItem(int index)
        {
            if (MessagesListView.ItemsSource != null)
            {
                var items = (MessagesListView.ItemsSource.Cast<object>());

                // The index must lie in 0..Count-1: with five items, index 4 scrolls to the last
                // one, while 5 or -1 are ignored; the item is aligned to the top without
                // animation.
                if (!items.IsNullOrEmpty() && items.Count() > 1 && index < items.Count() && index >= 0)
                {
                    MessagesListView.ScrollTo(items.ElementAt(index), ScrollToPosition.Start, false);
                }
            }
        }
    }
}
