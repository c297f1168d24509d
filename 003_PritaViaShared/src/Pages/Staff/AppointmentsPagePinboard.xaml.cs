using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.eClipboard.Staff;

using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    /// <summary>
    ///     Control shows the current contents of the staff device's pinboard.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPagePinboard : ContentViewBase
    {
        /// <summary>
        /// BindingContext is inherited from the parent and must be an AppointmentsVM, as the
        /// compiled bindings expect.
        /// </summary>
        public AppointmentsPagePinboard()
        {
            InitializeComponent();
        }
    }
}
