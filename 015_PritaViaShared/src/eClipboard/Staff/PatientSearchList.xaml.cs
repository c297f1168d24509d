/*
 * Plays a failure animation when the bound patient search view model reports a failed search, and
 * takes focus off the search bar on list taps or, outside Android, when the first row leaves view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WeldaNex;
using PritaVia.Base;
using PritaVia.Shared;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSearchList : ContentViewBase
    {
        public PatientSearchList()
        {
            // The check below runs only once, after InitializeComponent, so a PatientSearchVM
            // assigned to BindingContext later never gets this callback.
            InitializeComponent();

            // Assumes all VMs are initialized
            if (BindingContext is PatientSearchVM searchVM)
            {
                searchVM.OnSearchFailed = () => { 
                    _failedAnimationView.PlayAnimation();
                };
            }
        }

        private void PatientListView_Tapped(object sender, EventArgs e)
        {
            _searchBar.Unfocus();
        }

        void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // On Android this bug does not exist
            if (Device.RuntimePlatform == Device.Android) return;
            if (_patientListView.ItemsSource == null) return;
            if (!(_patientListView.ItemsSource is System.Collections.Generic.IEnumerable<object> items)) return;
            if (items.IsNullOrEmpty()) return;
            
            // Only the first row (index 0) leaving view unfocuses the bar; the earlier returns
            // skip this when the source is null, not an object sequence, or empty.
            if (e.ItemIndex == 0)
            {
                _searchBar.Unfocus();
            }
        }
    }
}
