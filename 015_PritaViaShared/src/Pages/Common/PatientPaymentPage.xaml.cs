/*
 * Shows a patient payment screen bound to a view model built from the given patient number.
 */
using PritaVia.Base;
using Xamarin.Essentials;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
   
namespace PritaVia.Shared.Pages.Common
{
    public partial class PatientPaymentPage : PageBase
    {
        public PatientPaymentPage(long patNum)
        {
            InitializeComponent();
            BindingContext = new PatientPaymentVM(patNum);
        }
    }
}
