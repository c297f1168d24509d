/*
 * Code-behind for a XAML view built on ContentViewBase, with markup compiled ahead of time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;
using PritaVia.Shared.eClipboard.Staff;
using WeldaNex.RenbeDex;
using Xamarin.Forms.Xaml.Internals;
using FFImageLoading.Forms;
using Xamarin.Essentials;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmacyView :ContentViewBase {
        public PharmacyView() {
            // Builds the XAML-defined content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
