/*
 * Builds the page's user interface from its paired XAML markup at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TreatPlanModuleEditPlanPage : PageBase
    {
        public TreatPlanModuleEditPlanPage()
        {
        // Loads the XAML layout, so named elements exist before any later code uses them.
        InitializeComponent();

      }
  }
}
