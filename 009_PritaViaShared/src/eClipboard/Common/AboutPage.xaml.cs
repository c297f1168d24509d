/*
 * Builds a Xamarin.Forms page from its XAML markup, which is compiled at build time, adding no
 * logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : PritaVia.Base.PageBase
    {
        public AboutPage()
        {
            // Creates the controls declared in XAML, which cannot be used until this call returns.
            InitializeComponent();
        }
    }
}
