/*
 * Loads the XAML-defined layout, then gives AppointmentsList a template in which every item is a
 * hidden Label, so list entries show nothing.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentListView : ContentViewBase
    {


        public AppointmentListView()
        {
            InitializeComponent();
            // Done after InitializeComponent, which builds the XAML-declared controls this line
            // refers to.
            AppointmentsList.ItemTemplate = new DataTemplate(() =>
            {
                Label label = new Label()
                {
                    IsVisible = false
                };

                return label;
            });
        }

    }
}
