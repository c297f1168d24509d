/*
 * A view model whose background-tap command closes the current popup through the shared navigation
 * manager, passing null.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using System;

namespace PritaVia.Shared.Pages.Common
{
    public class ODImagePopupVM : ViewModelBase
    {
        public IAsyncCommand BackgroundTapped_Command => SetCommandReentranceBlockAsync(() => BackgroundTapped_Command, async () =>
        {
            await NavigationManager.Inst.PopPopupAsync(null);
        });
    }
}
