/*
 * Creates the popup's view model from the patient, optional image bytes and a page value taken
 * from an attribute on the overlay page's view model type.
 */
using PritaVia.Base;
using RenneRen;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSelectedBubbleActionsPopup : PopupPageBase
    {
        public PatientSelectedBubbleActionsPopup(PatientX patient, Page pageOverlay, Byte[] patientImageRaw=null)
        {
            InitializeComponent();
            MADPageX pageX = default(MADPageX);
            // A null overlay or a null BindingContext fails this pattern, so pageX stays at its
            // default value.
            if (pageOverlay ?.BindingContext is object vm)
            {
                var xamPageAttribute = (XamPageAttribute)Attribute.GetCustomAttribute(vm.GetType(), typeof(XamPageAttribute));
                if (xamPageAttribute != null)
                {
                    // PageIndex is parsed through its string form; if parsing fails, TryParse sets
                    // pageX back to its default.
                    Enum.TryParse(xamPageAttribute.PageIndex.ToString(), out pageX);
                }
            }
            BindingContext = new PatientSelectedBubbleActionsVM(patient, pageX, patientImageRaw);
        }
    }
}
