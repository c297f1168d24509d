/*
 * Shows an SMS conversation list and a single conversation together on one page. The constructor
 * gives each of the two view models callbacks that open action sheets and alerts on this page. It
 * then wraps both in one combined view model that becomes the page's binding context.
 */
using System;

using Plugin.Media.Abstractions;

using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#region Directives
using PritaVia.Shared.MobileWeb;
#endregion

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsCombinedPage : PageBase
    {
        public SmsCombinedPage(SmsConversationListVM listVM, SmsConversationVM conversationVM)
        {
            // This must run first, because it loads the XAML that creates _smsConversationView,
            // which is used at the end of the constructor.
            InitializeComponent();

            // The lambdas forward the list view model's dialog requests to this page and return
            // the user's choice; the conversation view model gets the same set below.
            listVM.SetDisplayActionSheetAction(async (title, cancel, destruction, buttons) =>
            {
                return await DisplayActionSheet(title, cancel, destruction, buttons);
            });

            listVM.SetDisplayAlertFunc(async (title, message, cancel) =>
            {
                await DisplayAlert(title, message, cancel);
            });

            listVM.SetDisplayAlertAcceptFunc(async (title, message, accept, cancel) =>
            {
                return await DisplayAlert(title, message, accept, cancel);
            });

            //wire up conversation
            conversationVM.SetDisplayActionSheetAction(async (title, cancel, destruction, buttons) =>
            {
                return await DisplayActionSheet(title, cancel, destruction, buttons);
            });

            conversationVM.SetDisplayAlertFunc(async (title, message, cancel) =>
            {
                await DisplayAlert(title, message, cancel);
            });

            conversationVM.SetDisplayAlertAcceptFunc(async (title, message, accept, cancel) =>
            {
                return await DisplayAlert(title, message, accept, cancel);
            });

            // The constructor takes the conversation first and the list second, the reverse of
            // this page's own parameter order.
            BindingContext = new SmsCombinedVM(conversationVM, listVM);

            _smsConversationView.SetViewModelEvents(conversationVM);
        }

    }
}
