/*
 * Code-behind for a patient search list view: it plays a failure animation when the view model
 * reports a failed search, and unfocuses the search bar when the list is tapped or its first row
 * scrolls out of view.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using PritaVia.Shared.Resources.Styling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSearchList : ContentViewBase
    {
        public PatientSearchList()
        {
            InitializeComponent();

            // Read once, right after InitializeComponent, so only a binding context set by the
            // XAML gets the callback; a context assigned later does not.
            var vm = (BindingContext as PatientSearchVM);
            if (vm != null)
            {
                vm.OnSearchFailed = () => _failedAnimationView.PlayAnimation();
            }
        }

        private void PatientListView_Tapped(object sender, EventArgs e)
        {
            _searchBar.Unfocus();
        }

        private void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            bool isAndroid = Device.RuntimePlatform == Device.Android;
            bool itemsSourceIsNull = _patientListView.ItemsSource == null;
            var itemsSource = _patientListView.ItemsSource as IEnumerable<object>;

            // Skips Android, and any items source that is null, empty or not an
            // IEnumerable<object>.
            if (isAndroid || itemsSourceIsNull || (itemsSource==null || itemsSource.IsNullOrEmpty()))
            {
                return;
            }
            // Only the first row leaving view unfocuses the search bar; other rows do nothing.
            if (e.ItemIndex == 0)
            {
                _searchBar.Unfocus();
            }
        }
    }
}
