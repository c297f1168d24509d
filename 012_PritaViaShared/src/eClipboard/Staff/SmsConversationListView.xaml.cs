/*
 * Takes keyboard focus off the search bar when the view model starts composing a new message, or
 * when the first list item scrolls out of view on platforms other than Android.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsConversationListView : ContentViewBase
	{
		public SmsConversationListView()
		{
			InitializeComponent();
			this.BindingContextChanged += SmsConversationListView_BindingContextChanged;

		}

		private void SmsConversationListView_BindingContextChanged(object sender, EventArgs e)
		{
			if (BindingContext != null)
			{
				SmsConversationListVM svm = BindingContext as SmsConversationListVM;
				if (svm!=null)
				{
					// Assigning the callback replaces any earlier one, and a context of another
					// type gets none.
					svm.OnComposeNewAction = () =>
					{
						this._searchBar.Unfocus();
					};
				}
			}
		}

		private void ConversationListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
		{
			// On Android this handler never unfocuses the search bar.
			if (Device.RuntimePlatform == Device.Android)
				return;

			if (ConversationListView.ItemsSource == null)
				return;

			var data = ConversationListView.ItemsSource as IEnumerable<object>;

			if (data == null || data.IsNullOrEmpty())
				return;

			// Only the item at index 0 leaving view clears focus.
			if (e.ItemIndex == 0)
				_searchBar.Unfocus();
		}
	}
}
