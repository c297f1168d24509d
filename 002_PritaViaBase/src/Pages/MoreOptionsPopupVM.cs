/*
 * Pairs an action label with an async command, and gives the popup a view model whose background
 * tap closes it.
 */
using Xamarin.Forms;

namespace PritaVia.Base.Pages;

public class MoreOptionsActionItems
{
    public string ActionText { get; set; }
    public IAsyncCommand ActionCommand { get; set; }
}

public class MoreOptionsPopupVM : ViewModelBase
{
    #region Commands
    public IAsyncCommand BackgroundTapped_Command
    {
        // The helper receives an expression for this property and an async body that pops the top
        // popup, passing null.
        get => SetCommandReentranceBlockAsync(() => BackgroundTapped_Command, async () =>
        {
            await NavigationManager.Inst.PopPopupAsync(null);
        });
    }
    #endregion
}
