/*
 * Builds a view derived from ContentViewBase out of its build-time-compiled XAML; the constructor
 * does nothing beyond loading that markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimePickerReports : ContentViewBase
    {
        public DateTimePickerReports()
        {
            InitializeComponent();
        }
    }
}
