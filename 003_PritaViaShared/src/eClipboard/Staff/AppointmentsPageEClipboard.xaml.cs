/*
 * A Xamarin.Forms page derived from PageBase whose layout comes from XAML compiled at build time;
 * the code-behind only constructs it and holds one scroll flag.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using FFImageLoading.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPageEClipboard : PageBase
    {
        #region Constructors

        public AppointmentsPageEClipboard()
        {
            // Builds the controls declared in the paired XAML, so named elements from that markup
            // can only be used after this call returns.
            InitializeComponent();
        }

        #endregion

        #region Private Vars

        bool _didScroll = false;

        #endregion
    }
}
