using WeldaNex;
using Xamarin.Forms;
using PritaVia.Base.ViewModels;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    public partial class AppointmentListView : ContentViewBase
    {
        public AppointmentListView()
        {
            // Loads the markup layout; named child elements stay null until this runs.
            InitializeComponent();
            
        }

    }
}
