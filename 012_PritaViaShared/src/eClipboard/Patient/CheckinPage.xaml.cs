/*
 * Code-behind for a compiled XAML page based on PageBase; construction only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinPage : PageBase
    {
        public CheckinPage ()
    {
        // Builds the controls declared in the XAML; named elements stay null until this runs.
        InitializeComponent();
    }
}
}
