/*
 * Holds one set of periodontal exam options for a popup, exposes a command that closes the popup,
 * and defines those options as three flags.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class PerioExamEditSettingsVM : ViewModelBase
    {
        /// <summary>
        /// The constructor keeps the caller's instance rather than a copy, so edits made here show
        /// up wherever that same object is held.
        /// </summary>
        public PerioExamSettings PerioExamSettings { get; set; }

        public PerioExamEditSettingsVM(PerioExamSettings perioExamSettings)
        {
            this.PerioExamSettings = perioExamSettings;
        }

        public IAsyncCommand CloseCommand => SetCommandReentranceBlockAsync(() => CloseCommand, async () =>
        {
            // Nothing is returned on close; callers read the updated flags from their shared
            // instance.
            await NavigationManager.Inst.PopPopupAsync();
        });
    }

    public class PerioExamSettings
    {
        public bool IsTriplets { get; set; }
        public bool DoAutoAdvance { get; set; }
        public bool IsDirectionLeft { get; set; }

        /// <summary>
        /// Any omitted flag defaults to false.
        /// </summary>
        public PerioExamSettings(bool isTriplets = false, bool doAutoAdvance = false, bool isDirectionLeft = false)
        {
            this.IsTriplets = isTriplets;
            this.DoAutoAdvance = doAutoAdvance;
            this.IsDirectionLeft = isDirectionLeft;
        }
    }
}
