/*
 * Code-behind for a XAML-compiled view; it adds no behaviour beyond loading its markup.
 */
using System.ComponentModel.Design;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamSheetListView : ContentViewBase
    {
        public ExamSheetListView()
        {
            // Builds the markup's elements, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
