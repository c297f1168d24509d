using System;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientSelectedActionsFlyoutView : ContentViewBase
	{
		/// <summary>
		/// Builds the flyout for one patient; pageOverlay may be null, in which case no page is
		/// excluded from the actions.
		/// </summary>
		public PatientSelectedActionsFlyoutView(PatientX patient, Page pageOverlay)
		{
			InitializeComponent();

			//Attempt to determine our current MADPage, then use that info to exclude it from the list of possible actions.
			MADPageX madPageCur = default(MADPageX);
			object bindingContextPageOverlay = pageOverlay?.BindingContext;
			if (bindingContextPageOverlay != null)
			{
				XamPageAttribute pageAttribute = Attribute.GetCustomAttribute(bindingContextPageOverlay.GetType(), typeof(XamPageAttribute)) as XamPageAttribute;
				if (pageAttribute != null)
				{
					// If the parse fails, madPageCur stays at MADPageX's default value, so nothing
					// is excluded.
					Enum.TryParse(pageAttribute.PageIndex.ToString(), out madPageCur);
				}
			}

			// Set after InitializeComponent so the XAML bindings resolve against this view model.
			BindingContext = new PatientSelectedBubbleActionsVM(patient, madPageCur);
		}
	}
}
