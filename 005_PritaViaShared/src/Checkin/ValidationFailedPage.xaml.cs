/*
 * Shows a page when check-in validation fails and offers a retry or a logout. The retry replaces
 * the main page with a new MasterPage. When the page is pushed, the view model fills in default
 * help text. As a push handler, it answers any incoming notification by running the retry.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationFailedPage : PageBase
    {
        public ValidationFailedPage()
        {
            InitializeComponent();
        }
    }

    public class ValidationFailedVM : ViewModelBase, IPushHandler
    {
        public override string Header => "Validation Failed";

        public IAsyncCommand TryAgainCommand { get { return SetCommand(() => TryAgainCommand, () => {
            NavigationManager.Inst.MainPage = new MasterPage();
        });
        } }

        public IAsyncCommand LogoutCommand { get { return SetCommandReentranceBlockAsync(() => LogoutCommand, async () => {
            await LogoutEvents.Logout(this);
        });
        } }

        public override async Task OnPagePushed()
        {
            // Fills in Help only when it is empty, so help text set before the push is kept.
            if (string.IsNullOrEmpty(Help))
            {
                Help = Environment.NewLine + "Go to eServices | eClipboard, check 'Enabled' on your device to continue.";
            }
        }

        public async Task HandlePushNotification(WeldaNex.WebTypes.PushNotificationAction action, PushQueueItem item)
        {
            // The action and item are not inspected, so every notification triggers the retry.
            await TryAgainCommand.ExecuteAsync();
        }
    }
}
