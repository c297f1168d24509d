/*
 * Exposes a caller-supplied PerioExamSettings object for binding, plus a close command that pops
 * the current popup through NavigationManager and is wrapped by SetCommandReentranceBlockAsync.
 */
namespace PritaVia.Shared.eClipboard.Staff
{
	using PritaVia.Base;

    using Rg.Plugins.Popup.Pages;
	public class PerioExamEditSettingsVM : ViewModelBase
    {
        public PerioExamSettings PerioExamSettings { get; set; }

        public PerioExamEditSettingsVM(PerioExamSettings perioExamSettings)
        {
            this.PerioExamSettings = perioExamSettings;
        }

        public IAsyncCommand CloseCommand => this.SetCommandReentranceBlockAsync(() => this.CloseCommand, async () =>
        {
            await NavigationManager.Inst.PopPopupAsync();
        });
    }
}
