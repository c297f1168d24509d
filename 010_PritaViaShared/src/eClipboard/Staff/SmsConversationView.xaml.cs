/*
 * Code-behind for an SMS conversation view. Tapping the message list hides the keyboard, and
 * focusing the input entry scrolls to the newest message. SetViewModelEvents must be called to
 * link the view model, after which sent items, conversation changes and scroll requests drive the
 * list's scrolling.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationView : ContentViewBase
	{
		public SmsConversationView()
		{
			InitializeComponent();

			TapGestureRecognizer listViewTap = new TapGestureRecognizer();
			listViewTap.Tapped += (sender, e) =>
			{
				SmsInput.HideKeyboard();
			};
			
			MessagesListView.GestureRecognizers.Add(listViewTap);

			SmsInput.SmsEntry.Focused += SmsInput_Focused;
		}

		public void SetViewModelEvents(SmsConversationVM viewModel)
		{
			// Plain assignment replaces any earlier callback, so the view model notifies only the
			// last view passed here.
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

		void SmsInput_Focused(object sender, FocusEventArgs e)
		{
			// Scrolls once after a 250 ms delay; returning false stops the timer from repeating.
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
			{
				ScrollToBottom();
				return false;
			});
		}

		void ScrollToBottom()
		{
			if (MessagesListView.ItemsSource != null)
			{
				System.Collections.Generic.IEnumerable<object> listItems = 
					MessagesListView.ItemsSource.Cast<object>();
				
				// An empty list or a list with a single item is not scrolled.
				if (!listItems.IsNullOrEmpty() && listItems.Count() > 1)
				{
					MessagesListView.ScrollTo(listItems.Last(), ScrollToPosition.End, true);
				}
			}
		}

		void ScrollToItem(int index)
		{
			if (MessagesListView.ItemsSource != null)
			{
				System.Collections.Generic.IEnumerable<object> listItems = 
					MessagesListView.ItemsSource.Cast<object>();

				// The index must be below the item count. The scroll is instant and aligns the
				// item to the top of the list.
				if (!listItems.IsNullOrEmpty() && listItems.Count() > 1 && 
				    index < listItems.Count())
				{
					MessagesListView.ScrollTo(listItems.ElementAt(index), ScrollToPosition.Start, false);
				}
			}
		}
	}
}
