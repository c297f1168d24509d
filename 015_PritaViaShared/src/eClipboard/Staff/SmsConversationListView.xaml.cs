/*
 * Code-behind for a conversation list with a search bar; it takes focus off the search bar when
 * the bound view model starts composing a new message, or, except on Android, when the first row
 * scrolls out of view.
 */
using FFImageLoading.Transformations;
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationListView : ContentViewBase
	{
		public SmsConversationListView()
		{
			InitializeComponent();
			// Handled on every context change, so each newly assigned view model gets its own
			// compose callback.
			BindingContextChanged += SmsConversationListView_BindingContextChanged;
		}

		private void SmsConversationListView_BindingContextChanged(object sender, EventArgs e)
		{
			if (BindingContext != null)
			{
				SmsConversationListVM ctx = BindingContext as SmsConversationListVM;
				if (ctx != null)
				{
					ctx.OnComposeNewAction = () =>
					{
						_searchBar.Unfocus();
					};
				}
			}
		}

		private void ConversationListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
		{
			// The source must cast to IEnumerable<object> for the unfocus to run.
			if (Device.RuntimePlatform != Device.Android
				&& ConversationListView.ItemsSource != null
				&& ConversationListView.ItemsSource as System.Collections.Generic.IEnumerable<object> != null
				&& !(ConversationListView.ItemsSource as System.Collections.Generic.IEnumerable<object>).IsNullOrEmpty())
			{
				if (e.ItemIndex == 0)
				{
					_searchBar.Unfocus();
				}
			}
		}
	}
}
