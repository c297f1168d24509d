/*
 * Popup page that shows its compiled XAML layout, bound to the given ValidateUserVM.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Forms;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ValidateUserPage : PopupPageBase
  {
    public ValidateUserPage( ValidateUserVM viewModel)
    {
      InitializeComponent();

      // Set after InitializeComponent so the XAML-created child controls exist and inherit this
      // binding context.
      this.BindingContext = viewModel;
    }
  }
}
