/*
 * A page deriving from PageBase, with compiled XAML, whose constructor only loads its
 * markup-defined layout.
 */
using System.Runtime.CompilerServices;
using PritaVia.Base;
using WeldaNex;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinPage : PageBase
    {
        public CheckinPage()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
