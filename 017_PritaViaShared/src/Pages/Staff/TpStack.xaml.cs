/*
 * After its XAML is built, the view hands tx_span.Apply two callbacks for stuffGrid: one that
 * hides it, and one that shows it when the idiom is Phone.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PritaVia.Shared.Pages.Staff;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpStack : TpStackBase {

		#region -------------------Constructor-------------------

		public TpStack() {
			InitializeComponent();

			#region Hide Stuff Grid

			// InitializeComponent must run first, so that tx_span and stuffGrid exist before these
			// callbacks are handed over.
			tx_span.Apply(
				uiApply: () => { stuffGrid.IsVisible = false; },
				platformApply: (targetIdiom) => { if (targetIdiom == TargetIdiom.Phone) { stuffGrid.IsVisible = true; } }
			);

			#endregion Hide Stuff Grid
		}

		#endregion ----------------Constructor-------------------



	}
}
