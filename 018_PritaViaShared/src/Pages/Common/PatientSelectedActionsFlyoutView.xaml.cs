/*
 * Builds the patient actions flyout, passing its view model a page value read from the overlay
 * binding context's XamPageAttribute, or Overview when none is found.
 */
using PritaVia.Base;
using RenneRen;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientSelectedActionsFlyoutView : ContentViewBase
	{
		public PatientSelectedActionsFlyoutView(PatientX patient, Page pageOverlay)
		{
			InitializeComponent ();
			MADPageX pageX = MADPageX.Overview;


			object pageObj = pageOverlay?.BindingContext;
			if (pageObj != null) {
				XamPageAttribute baseP = (XamPageAttribute)Attribute.GetCustomAttribute(pageObj.GetType(), typeof(XamPageAttribute));

				if (baseP != null) {
					// On a failed parse the out value becomes the enum's default, not Overview.
					Enum.TryParse(baseP.PageIndex.ToString(), out pageX);
				}
			}

            this.BindingContext = new PatientSelectedBubbleActionsVM(patient,pageX, null);
        }
	}
}
