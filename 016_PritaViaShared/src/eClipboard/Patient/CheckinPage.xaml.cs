/*
 * Code-behind for a Xamarin.Forms page built on PageBase, with its XAML compiled at build time.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinPage : PageBase {
        public CheckinPage() {
            // Builds the controls declared in the XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
