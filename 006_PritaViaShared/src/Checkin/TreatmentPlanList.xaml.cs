/*
 * Code-behind for a XAML-defined view whose constructor only builds its compiled markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanList : ContentViewBase
	{
		public TreatmentPlanList ()
		{
			InitializeComponent ();
		}
	}
}
