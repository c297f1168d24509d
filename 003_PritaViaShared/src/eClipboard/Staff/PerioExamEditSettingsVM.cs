/*
 * A popup's view model keeps the settings object its creator passes in, so edits made through the
 * popup change that same instance, and its close command pops the popup off the navigation stack.
 */
using PritaVia.Base;
using PritaVia.Shared;
using WeldaNex;
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PerioExamEditSettingsVM:ViewModelBase{
		public PerioExamSettings PerioExamSettings{ get; set; }

		public PerioExamEditSettingsVM(PerioExamSettings perioExamSettings) {
			PerioExamSettings=perioExamSettings;
		}

		public IAsyncCommand CloseCommand{ get {
			return SetCommandReentranceBlockAsync(()=>CloseCommand,async () => {
				await NavigationManager.Inst.PopPopupAsync();
			});
		} }
	}

	public class PerioExamSettings{
    public bool IsTriplets{ get; set; }

    public bool DoAutoAdvance { get; set; }

    public bool IsDirectionLeft { get; set; }

    /// <summary>
    /// Each flag defaults to false when its argument is left out.
    /// </summary>
    public PerioExamSettings(bool isTriplets=false,bool doAutoAdvance=false,bool isDirectionLeft=false) {
			IsTriplets=isTriplets;
			DoAutoAdvance=doAutoAdvance;
			IsDirectionLeft=isDirectionLeft;
    }
}
}
