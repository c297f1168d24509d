/*
 * Builds a compiled XAML page and binds it to an ErxViewVM made from the patient, provNum and
 * onLeaving callback.
 */
namespace PritaVia.Shared.eClipboard.Staff
{
	using System;
	using PritaVia.Base;
	using RenneRen;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErxViewPage : PageBase
	{
		public ErxViewPage(PatientX patient, long provNum, Action onLeaving)
		{
			InitializeComponent();
			this.BindingContext = new ErxViewVM(patient, provNum, onLeaving);
		}
	}
}
