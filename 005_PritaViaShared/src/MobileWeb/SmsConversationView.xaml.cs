/*
 * Hides the keyboard when the message list is tapped and scrolls the list to its last item when
 * the entry gains focus or the view model reports a sent item. The view model callbacks take
 * effect only after SetViewModelEvents is called with that view model.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsConversationView : ContentViewBase
    {
        public SmsConversationView()
        {
            InitializeComponent();

            TapGestureRecognizer listViewTapGesture = new TapGestureRecognizer();
            listViewTapGesture.Tapped += (sender, e) => SmsInput.HideKeyboard();
            MessagesListView.GestureRecognizers.Add(listViewTapGesture);
            SmsInput.SmsEntry.Focused += SmsInput_Focused;
        }

        public void SetViewModelEvents(SmsConversationVM viewModel)
        {
            viewModel.OnItemSent = () => ScrollToBottom();
            viewModel.OnConversationSet = () => MessagesListView.DoResetScroll = true;
        }

        void SmsInput_Focused(object sender, FocusEventArgs e)
        {
            // Scrolls once, 250 ms after focus, because returning false stops the timer after its
            // first run.
            Device.StartTimer(System.TimeSpan.FromMilliseconds(250), () =>
            {
                ScrollToBottom();
                return false;
            });
        }

        void ScrollToBottom()
        {
            if (MessagesListView.ItemsSource == null) return;

            var messageList = MessagesListView.ItemsSource.Cast<object>();

            // A list with only one item is never scrolled.
            if (!messageList.IsNullOrEmpty() && messageList.Count() > 1)
                MessagesListView.ScrollTo(messageList.Last(), ScrollToPosition.End, true);
        }
    }
}
