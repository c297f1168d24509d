/*
 * Builds a navigation page that starts on an empty placeholder page and lets the view model show
 * action sheets and alerts through this page's dialog methods. It then registers itself with the
 * navigation manager as the root navigation.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterNavigationPage : NavigationPage
    {
        public MasterNavigationPage() : base(new EmptyContentPage(new ContentViewBase()))
        {
            InitializeComponent();

            // The dialog callbacks are wired only when the binding context is a ViewModelBase, so
            // any other context gets none.
            if (BindingContext is ViewModelBase baseModel)
            {
                baseModel.SetDisplayActionSheetAction(async (title, cancel, destruction, extraButtons) =>
                {
                    return await DisplayActionSheet(title, cancel, destruction, extraButtons);
                });

                baseModel.SetDisplayAlertFunc(async (title, message, cancel) =>
                {
                    await DisplayAlert(title, message, cancel);
                });

                baseModel.SetDisplayAlertAcceptFunc(async (title, message, accept, cancel) =>
                {
                    return await DisplayAlert(title, message, accept, cancel);
                });
            }

            // Registration comes last, after the callbacks are in place.
            NavigationManager.Inst.SetRootNavgation(this);
        }
    }
}
