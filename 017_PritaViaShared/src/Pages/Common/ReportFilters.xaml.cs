/*
 * Code-behind for a popup page based on PopupPageBase, whose constructor loads the compiled XAML
 * layout.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ReportFilters: PopupPageBase
  {
    #region fields
    #endregion
    #region constructor
    public ReportFilters()
    {
      // Builds the controls declared in the paired XAML, so named elements are only usable after
      // this call.
      InitializeComponent();
    }
    #endregion
  }
}
