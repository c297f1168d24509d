/*
 * Builds a Xamarin.Forms page from its compiled XAML, flags it as clinical, and binds its controls
 * to the clinician home view model the caller supplies.
 */
using PritaVia.Base;
using PritaVia.Base.Components.ClinicHome.Providers;
using PritaVia.Base.Components.ClinicHome.Patients;
using PritaVia.Base.Helper;
using PritaVia.Base.Managers;
using PritaVia.L;
using PritaVia.Resources;
using PritaVia.Shared.Services;
using PritaVia.Shared.Utils;
using PritaVia.ViewModels;
using PritaVia.ViewModels.Data;
using PritaVia.Shared.Messages;
using PritaVia.Shared.Pages;
using PritaVia.Shared.VM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base.Data;
using PritaVia.Base.Utils;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicianHomePage : PageBase
    {
        public ClinicianHomePage(ClinicianHomeVM clinicianHomeVM)
        {
            // Loads the compiled XAML layout, creating the controls whose bindings read from the
            // context set below.
            InitializeComponent();
            IsClinical = true;            
            // XAML bindings resolve against this view model, so the page shows whatever state the
            // caller already put in it.
            BindingContext = clinicianHomeVM;
        }  
    } 
}
