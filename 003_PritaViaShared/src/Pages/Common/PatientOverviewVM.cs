/*
 * Holds a patient record and a patient image as bindable properties for a page marked clinical,
 * reading and writing both through the base class's helpers.
 */
using FFImageLoading.Work;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common {
	[XamPage(9,false,IsClinical=true)]
	public class PatientOverviewVM:ViewModelBase {
		public PatientX PatientCur {
			// Unlike PatientImage, which passes null, this getter passes a new PatientX to the
			// helper.
			get => GetBindableProperty(()=>PatientCur,new PatientX());
			set=> SetBindableProperty(()=>PatientCur,value);
		}

		public Xamarin.Forms.ImageSource PatientImage {
			get => GetBindableProperty(() => PatientImage, null);
			set => SetBindableProperty(() => PatientImage, value);
		}
	}
}
