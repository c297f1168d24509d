/*
 * Builds the page's XAML controls, then binds them to a new ErxViewVM holding the patient,
 * provider number and leave callback.
 */
using Plugin.Media.Abstractions;
using RenneRen;
using RenneRen.Feature;
using PritaVia.Base;
using System;
using Xamarin.Essentials;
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
			// Set after InitializeComponent, so the XAML controls exist when their bindings
			// resolve.
			BindingContext = new ErxViewVM(patient, provNum, onLeaving);
		}
	}
}
