/*
 * Drives scrolling of a chat-style message list. Tapping the list hides the input keyboard, and
 * focusing the entry scrolls to the newest message after a short delay. SetViewModelEvents must be
 * called with the view model so that sending an item scrolls to the bottom, setting a conversation
 * flags a scroll reset, and a requested index scrolls to that item.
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
		public SmsConversationView ()
		{
			InitializeComponent();

			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

			tapGestureRecognizer.Tapped += (s, e) => {
                // Minimize keyboard
                SmsInput.HideKeyboard();
			};

			MessagesListView.GestureRecognizers.Add(tapGestureRecognizer);

			// Keyboard Scroll to bottom on Gained Focus Event
			SmsInput.SmsEntry.Focused += SmsInput_Focused;
		}

		public void SetViewModelEvents(SmsConversationVM viewModel)
        {
			viewModel.OnItemSent = new Action(() => 
			{
				ScrollToBottom();
			});

			viewModel.OnConversationSet = new Action(() =>
			{
				MessagesListView.DoResetScroll = true;
			});

			viewModel.OnScroll = new Action<int>((index) =>
			{
				ScrollToItem(index);
			});
		}

		#region Events
		private void SmsInput_Focused(object sender, FocusEventArgs e)
        {
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
			{
				ScrollToBottom();
				// Returning false stops the timer, so the scroll runs once, 250 ms after focus.
				return false;
			});
		}
		#endregion

		#region Methods
		private void ScrollToBottom()
        {
			if (MessagesListView.ItemsSource != null)
            {
				var lastItem = MessagesListView.ItemsSource.Cast<object>();

				// Lists with one item or none are not scrolled; with three messages, the third is
				// aligned to the end with animation.
				if (!lastItem.IsNullOrEmpty() && lastItem.Count() > 1)
                {
					MessagesListView.ScrollTo(lastItem.Last(), ScrollToPosition.End, true);
                }
            }
        }

		/// <summary>
		/// Method for Scrolling to a specific item of the listview
		/// </summary>
		private void ScrollToItem(int index)
		{
			if (MessagesListView.ItemsSource != null)
			{
				var items = MessagesListView.ItemsSource.Cast<object>();

				// With 5 items, index 4 centers the last one without animation, while index 5 is
				// ignored.
				if (!items.IsNullOrEmpty() && items.Count() > 1 && index < items.Count())
				{
					MessagesListView.ScrollTo(items.ElementAt(index), ScrollToPosition.Center, false);
				}
			}
		}
		#endregion
	}
}
