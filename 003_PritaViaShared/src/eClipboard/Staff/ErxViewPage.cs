/*
 * Xamarin.Forms page that loads its compiled XAML, then binds it to a view model holding the
 * patient, provider number and leave callback.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErxViewPage : PageBase
	{
		public ErxViewPage(PatientX patient, long provNum, Action onLeaving)
		{
			InitializeComponent();
			// Set after InitializeComponent so the bindings the XAML has just created resolve
			// against this view model.
			BindingContext = new ErxViewVM(patient, provNum, onLeaving);
		}
	}
}
