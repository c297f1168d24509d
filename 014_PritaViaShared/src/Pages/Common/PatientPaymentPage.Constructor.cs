/*
 * Builds the page at construction by loading its XAML layout, compiled ahead of time by the
 * attribute below.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.ViewModels.Common;
using FFImageLoading.Cache;
using PritaVia.Shared.Messages;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage ()
		{
			// Creates the XAML-declared elements; code touching named elements must run after this
			// call.
			InitializeComponent ();
		}
	}
}
