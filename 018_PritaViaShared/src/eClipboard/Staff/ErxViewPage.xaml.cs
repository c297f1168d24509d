/*
 * Builds a compiled XAML staff page whose bindings resolve against an ErxViewVM made from the
 * patient, provider number and leaving callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErxViewPage : PageBase
    {
        public ErxViewPage(PatientX patient, long provNum, Action onLeaving)
        {
            InitializeComponent();
            // The page never calls onLeaving itself; it only passes it to the view model.
            BindingContext = new ErxViewVM(patient, provNum, onLeaving);
        }
    }
}
