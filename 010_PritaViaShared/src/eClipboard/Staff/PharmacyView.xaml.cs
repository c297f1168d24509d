/*
 * Code-behind for a view whose layout is XAML compiled at build time.
 */
using PritaVia.Base;

using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmacyView : ContentViewBase
    {
        public PharmacyView()
        {
            // Builds the XAML layout; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
