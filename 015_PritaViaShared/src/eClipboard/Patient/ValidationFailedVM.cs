/*
 * View model for the page shown when validation fails. TryAgain replaces the main page with a new
 * MasterPage, and Logout calls LogoutEvents.Logout. Any push notification runs TryAgain.
 */
using System;
using PritaVia.Base;
using System.Threading.Tasks;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(11,false)]
	public class ValidationFailedVM : ViewModelBase,IPushHandler
	{
		public override String Header { get { return "Validation Failed"; } }

		public IAsyncCommand TryAgainCommand { get {
				return SetCommand(() => TryAgainCommand, () => {
					NavigationManager.Inst.MainPage=new MasterPage();
				});
			}}

		public IAsyncCommand LogoutCommand { get {
				return SetCommandReentranceBlockAsync(() => LogoutCommand, async () => {
					await LogoutEvents.Logout(this,false);
				});
			}}

		public override async Task OnPagePushed()
		{
			// Help is set only while it is still empty, so pushing the page again keeps whatever
			// Help already holds.
			if (String.IsNullOrEmpty(Help))
			{
				//First time this page is actually shown.
				//Can be 'back' from another page or first login with failed setup
				Help=Environment.NewLine+"Go to eServices | eClipboard, check 'Enabled' on your device to continue.";
			}
		}

		public async Task HandlePushNotification(WeldaNex.WebTypes.PushNotificationAction action, PushQueueItem item) {
			// The action and item are not examined, so every push triggers a retry.
			await TryAgainCommand.ExecuteAsync();
		}
	}
}
