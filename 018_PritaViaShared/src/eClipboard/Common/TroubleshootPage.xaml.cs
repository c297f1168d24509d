/*
 * Code-behind for a XAML page compiled ahead of time; its constructor only loads the markup
 * through InitializeComponent.
 */
using PritaVia.Base;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TroubleshootPage : PageBase
    {
        public TroubleshootPage()
        {
            InitializeComponent();
        }
    }
}
