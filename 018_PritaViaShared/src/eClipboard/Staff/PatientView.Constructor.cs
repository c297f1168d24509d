/*
 * Constructs a patient view whose layout comes from paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patients;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase {
		public PatientView ()
		{
			// Builds the XAML-declared controls; named elements stay null until this call.
			InitializeComponent ();
		}
	}
}
