/*
 * Scrolls an SMS message list: tapping the list hides the keyboard, focusing the entry scrolls to
 * the newest message after a delay, and view model callbacks scroll to the bottom, to an index, or
 * flag a scroll reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationView : PritaVia.Base.ContentViewBase
	{
		public SmsConversationView()
		{
			InitializeComponent();

			TapGestureRecognizer tapListView = new TapGestureRecognizer();
			tapListView.Tapped += delegate {
				SmsInput.HideKeyboard();
			};
			MessagesListView.GestureRecognizers.Add(tapListView);
			SmsInput.SmsEntry.Focused += SmsInput_Focused;
		}

		/// <summary>
		/// Replaces any callbacks already set on the view model, so only one view is wired to it at
		/// a time.
		/// </summary>
		public void SetViewModelEvents(SmsConversationVM viewModel)
		{
			viewModel.OnItemSent = () => {
				ScrollToBottom();
			};
			viewModel.OnConversationSet = () => {
				MessagesListView.DoResetScroll = true;
			};
			viewModel.OnScroll = (int index) => {
				ScrollToItem(index);
			};
		}

		void SmsInput_Focused(object sender, FocusEventArgs e)
		{
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () => { //Scroll to bottom only after the keyboard is finished opening
				ScrollToBottom();
				// Returning false stops the timer, so the scroll runs once per focus.
				return false;
			});
		}

		private void ScrollToBottom()
		{
			if(MessagesListView.ItemsSource!=null) {
				IEnumerable<object> items=MessagesListView.ItemsSource.Cast<object>();
				// With zero or one item nothing scrolls.
				if(!items.IsNullOrEmpty() && items.Count()>1) {
					MessagesListView.ScrollTo(items.Last(),ScrollToPosition.End,true);
				}
			}
		}

		private void ScrollToItem(int index) {
			if(MessagesListView.ItemsSource!=null) {
				IEnumerable<object> items=MessagesListView.ItemsSource.Cast<object>();
				// The index must be below the item count; the item is placed at the top without
				// animation.
				if(!items.IsNullOrEmpty() && items.Count()>1 && index<items.Count()) {
					MessagesListView.ScrollTo(items.ElementAt(index),ScrollToPosition.Start,false);
				}
			}
		}
	}
}
