/*
 * Unfocuses the search bar in two cases: when the bound view model invokes its compose-new
 * callback, and, except on Android, when the first item of a non-empty conversation list scrolls
 * out of view.
 */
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

			// The callback is set here rather than once, so each newly bound view model gets its
			// own.
			this.BindingContextChanged += SmsConversationListView_BindingContextChanged;
		}

		private void SmsConversationListView_BindingContextChanged(object sender, EventArgs e)
		{
			if (this.BindingContext != null)
			{
				//Forward onComposeNewAction action to VM and have it this _searchBar to Unfocus.
				var vm = this.BindingContext as SmsConversationListVM;
				if (vm != null)
				{
					// Assigning replaces any earlier callback on this view model.
					vm.OnComposeNewAction = () =>
					{
						this._searchBar.Unfocus();
					};
				}
			}

		}

		private void ConversationListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
		{
			// Skipped when the source is null, empty or not an IEnumerable<object>.
			if (Device.RuntimePlatform == Device.Android ||
				(ConversationListView.ItemsSource == null ||
				 !(ConversationListView.ItemsSource is System.Collections.Generic.IEnumerable<object> items && !items.IsNullOrEmpty())
				))
			{
				return;
			}

			if (e.ItemIndex == 0)
			{
				this._searchBar.Unfocus();
			}
		}

	}
}
