/*
 * Keeps an SMS conversation view's message list scrolled to fit what the view model does. Whenever
 * the binding context becomes an SmsConversationVM, it assigns that model's callbacks: scroll to
 * the last message after a send, set the list's reset-scroll flag when a conversation is set, and
 * jump to an item by index. Tapping the list hides the keyboard, and focusing the entry scrolls to
 * the bottom after a short delay.
 */
using PritaVia.Base;
using System;
using System.Linq;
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
			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				// handle the tap
				SmsInput.HideKeyboard();
			};
			MessagesListView.GestureRecognizers.Add(tapGestureRecognizer);

			SmsInput.SmsEntry.Focused += SmsInput_Focused;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			var viewModel = this.BindingContext as SmsConversationVM;

			if (viewModel != null)
			{
				SetViewModelEvents(viewModel);
			}
		}

		public void SetViewModelEvents(SmsConversationVM viewModel)
		{
			// Plain assignment replaces any callbacks set earlier, so only this view reacts to the
			// model.
			viewModel.OnItemSent = () => ScrollToBottom();
			viewModel.OnConversationSet = () => MessagesListView.DoResetScroll = true;
			viewModel.OnScroll = (index) => ScrollToItem(index);
		}

		void SmsInput_Focused(object sender, FocusEventArgs e)
		{
			// Runs once, 250 ms later, because the callback returns false.
			Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
			{
				ScrollToBottom();

				return false;
			});
		}

		void ScrollToBottom()
		{
			if (MessagesListView.ItemsSource != null)
			{
				var itemsSource = MessagesListView.ItemsSource.Cast<object>();

				// A list of zero or one message is left unscrolled.
				if (!itemsSource.IsNullOrEmpty() && itemsSource.Count() > 1)
				{
					MessagesListView.ScrollTo(itemsSource.Last(), ScrollToPosition.End, true);
				}
			}
		}

		void ScrollToItem(int index)
		{
			if (MessagesListView.ItemsSource != null)
			{
				var itemsSource = MessagesListView.ItemsSource.Cast<object>();

				// Out-of-range indexes do nothing; with 5 items, index 5 or -1 is ignored.
				if (!itemsSource.IsNullOrEmpty() && itemsSource.Count() > 1 && index < itemsSource.Count() && index >= 0)
				{
					MessagesListView.ScrollTo(itemsSource.ElementAt(index), ScrollToPosition.Start, false);
				}
			}
		}
	}
}
