/*
 * Shows a compiled-XAML page whose bindings read from an ErxViewVM built from the patient,
 * provider number and leave callback.
 */
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErxViewPage : PageBase
    {
        
        public ErxViewPage(RenneRen.PatientX patient, long provNum, Action onLeaving)
        {
            InitializeComponent();
            // Bindings created by InitializeComponent resolve against this view model once it is
            // assigned.
            BindingContext = new ErxViewVM(patient, provNum, onLeaving);
        }
    }
}
