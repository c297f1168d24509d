/*
 * Code-behind for a conversation list view that takes focus off the search bar in two cases: when
 * its view model runs its compose-new action, and, off Android, when the first row scrolls out of
 * view.
 */
using System;
using PritaVia.Base;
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
            BindingContextChanged += SmsConversationListView_BindingContextChanged;
        }

        private void SmsConversationListView_BindingContextChanged(object sender, EventArgs e)
        {
            // This runs on every binding-context change, so a view model assigned after
            // construction also gets the callback.
            if (BindingContext is SmsConversationListVM smsConversationListVM)
            {
                smsConversationListVM.OnComposeNewAction = () => _searchBar.Unfocus();
            }
        }

        private void ConversationListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // The != false test also returns when ItemsSource is null or is not an
            // IEnumerable<object>, because the null-conditional then yields null rather than true
            // or false.
            if (Device.RuntimePlatform == Device.Android || (ConversationListView.ItemsSource as System.Collections.Generic.IEnumerable<object>)?.IsNullOrEmpty() != false)
            {
                return;
            }
            //Remove focus from the search bar when the first cell scrolls away
            if (e.ItemIndex == 0)
            {
                _searchBar.Unfocus();
            }
        }
    }
}
