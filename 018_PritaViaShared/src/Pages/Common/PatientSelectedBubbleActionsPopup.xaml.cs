/*
 * Shows a popup for a selected patient, bound to a view model built from the patient, optional raw
 * image bytes and a page value read from the overlay page's view model type.
 */
using RenneRen;
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PatientSelectedBubbleActionsPopup : PopupPageBase
    {
        public PatientSelectedBubbleActionsPopup(PatientX patient,Page pageOverlay ,byte[] patientImageRaw = null)
        {
            InitializeComponent();

            MADPageX madPage = default(MADPageX);

            // With no overlay page, no binding context or no XamPageAttribute, madPage keeps its
            // default.
            if(pageOverlay?.BindingContext != null)
            {
                var xamPageAttribute = (XamPageAttribute)Attribute.GetCustomAttribute(pageOverlay.BindingContext.GetType(), typeof(XamPageAttribute));
                if(xamPageAttribute != null)
                {
                    // If the text of PageIndex doesn't parse, TryParse sets madPage to the default
                    // value.
                    Enum.TryParse(xamPageAttribute.PageIndex.ToString(), out madPage);
                }
            }

            BindingContext = new PatientSelectedBubbleActionsVM(patient, madPage, patientImageRaw);
        }
    }
}
