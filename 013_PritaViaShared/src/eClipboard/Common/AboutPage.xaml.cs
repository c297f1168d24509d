/*
 * Code-behind for a Xamarin.Forms page built from its compiled XAML, with no logic of its own.
 */
using PritaVia.Shared.eClipboard.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : PritaVia.Base.PageBase
    {
        public AboutPage()
        {
            // Creates the controls declared in XAML; they do not exist until this call returns.
            InitializeComponent();
        }
    }
}
