using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;
using PritaVia.Base.Controls;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleListView : ContentViewBase {
        public PaymentPlanModuleListView() {
			// InitializeComponent builds the compiled XAML; named elements such as ListView stay
			// null until it runs.
			InitializeComponent();
		}
	}
}
