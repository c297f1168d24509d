using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PatientSearchList : ContentViewBase
    {
        public PatientSearchList ()
        {
            InitializeComponent ();

            // The failure callback is attached only if the view model is already the binding
            // context once InitializeComponent returns.
            if (BindingContext is PatientSearchVM vm) {
                vm.OnSearchFailed = () => _failedAnimationView.PlayAnimation ();
            }
        }

        void PatientListView_Tapped (object sender, System.EventArgs e) => _searchBar.Unfocus ();

        // Dismiss keybaord when user starts scrolling on iOS as the list has a footer element to avoid keyboard from blocking ListItems
        void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e) {
            // Android is skipped, as is a null or empty list.
            if (Device.RuntimePlatform == Device.Android || _patientListView.ItemsSource == null || (_patientListView.ItemsSource as System.Collections.Generic.IEnumerable<object>).IsNullOrEmpty())
                return;

            // The first row leaving view means the list has scrolled down, so the keyboard is
            // dismissed then.
            if (e.ItemIndex == 0)
                _searchBar.Unfocus ();
        }
    }
}
