/*
 * Code-behind for a sheet view that only loads its XAML-compiled layout and has no logic of its
 * own.
 */
using Newtonsoft.Json;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : PritaVia.Base.SheetViewBase
    {
        public CheckBoxSheet()
        {
            InitializeComponent();
        }
    }
}
