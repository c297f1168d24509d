/*
 * Shows a popup for a selected patient, binding it to a view model that gets the patient, an
 * optional raw image and the originating page. The originating page comes from a XamPageAttribute
 * on the overlay page's binding context type.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using RenneRen;

using Rg.Plugins.Popup.Pages;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSelectedBubbleActionsPopup:PopupPageBase {
        public PatientSelectedBubbleActionsPopup (PatientX patient, Page pageOverlay, byte[] patientImageRaw = null) {
	        InitializeComponent ();
            // pageFrom stays default when the overlay, its binding context or the attribute is
            // missing.
            MADPageX pageFrom = default;
            if ( pageOverlay?.BindingContext != null ) {
	            var pageAttr = Attribute.GetCustomAttribute ( pageOverlay.BindingContext.GetType (), typeof ( XamPageAttribute ) ) as XamPageAttribute;
	            if ( pageAttr != null ) {
		            // Going through ToString lets PageIndex map onto MADPageX by name or numeric
		            // text; a failed parse also leaves pageFrom at default.
		            Enum.TryParse (
						 pageAttr.PageIndex.ToString (),
						 out pageFrom
						 );
	            }
            }
            // patientImageRaw is passed on as given, including null.
            BindingContext = new PatientSelectedBubbleActionsVM (
			 patient: patient,
			 curPage: pageFrom,
			 patientImage: patientImageRaw
			 );
        }
    }
}
