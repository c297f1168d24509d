/*
 * Popup page whose compiled XAML layout gets all its data and commands through bindings to the
 * view model passed into the constructor.
 */
using PritaVia.Base;


using Rg.Plugins.Popup.Extensions;







using Xamarin.Forms;

using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using WeldaNex;

using System.Xml.Serialization;




namespace PritaVia.Shared.eClipboard.Staff

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditMoreOptionsPopup : PopupPageBase
    {
        public PerioExamEditMoreOptionsPopup(PerioExamEditMoreOptionsVM vm)
        {
            // Builds the controls declared in the XAML; the view model set next becomes the
            // binding source those controls inherit.
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
