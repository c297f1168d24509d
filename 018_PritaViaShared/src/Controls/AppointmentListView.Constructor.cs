/*
 * Creates the compiled-XAML appointment list control and loads its markup by handing
 * InitializeComponent to Build as a callback.
 */
using System.Runtime.CompilerServices;
using PritaVia.API;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentListView : ContentViewBase
    {
        public AppointmentListView()
        {
            Build(() =>
            {
                // The markup's elements exist only after Build invokes this delegate.
                InitializeComponent();
            });
        }

    }
}
