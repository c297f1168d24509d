/*
 * Code-behind that builds this view from its XAML, compiled at build time, and adds no behavior of
 * its own.
 */
using FFImageLoading.Forms;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxSheet : Base.SheetViewBase
    {
        public CheckBoxSheet()
        {
            // Creates the controls declared in the XAML; without this call the sheet stays empty.
            InitializeComponent();
        }
    }
}
