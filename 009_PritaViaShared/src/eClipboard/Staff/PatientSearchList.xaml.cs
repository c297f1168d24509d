/*
 * Code-behind for a patient search list that plays a failure animation when the view model reports
 * a failed search, and unfocuses the search bar when the list is tapped or, except on Android,
 * when the first row scrolls away.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSearchList : ContentViewBase
    {
        public PatientSearchList()
        {
            InitializeComponent();

            // This is read right after InitializeComponent, so only a context set in the XAML gets
            // the callback; any other type leaves it unset.
            var vm = (BindingContext as PatientSearchVM);
            if (vm != null)
            {
                vm.OnSearchFailed = () => {
                    _failedAnimationView.PlayAnimation();
                };
            }
        }

        private void PatientListView_Tapped(object sender, EventArgs e)
        {
            _searchBar.Unfocus();
        }

        private void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android) return;

            if (_patientListView.ItemsSource == null ||
                !(_patientListView.ItemsSource is IEnumerable<object> items) ||
                items.IsNullOrEmpty())
            {
                return;
            }

            // The first row disappearing means the list has scrolled past its top.
            if (e.ItemIndex == 0)
            {
                _searchBar.Unfocus();
            }
        }
    }
}
