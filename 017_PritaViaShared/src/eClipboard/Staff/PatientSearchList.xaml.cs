/*
 * Code-behind for a patient search view: it ties the view model's search-failure callback to a
 * failure animation, and unfocuses the search bar when the list is tapped or, off Android,
 * scrolled past its first item.
 */
using Xamarin.Essentials;
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lottie.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSearchList : ContentViewBase
    { 
        public PatientSearchList ()
        {
            InitializeComponent ();
            // Read once, right after InitializeComponent, so only a PatientSearchVM set by the
            // XAML gets the failure hook.
            PatientSearchVM PatientSearchVM = this.BindingContext as PatientSearchVM;
            if (PatientSearchVM != null)
            {
                PatientSearchVM.OnSearchFailed = () => this._failedAnimationView.PlayAnimation();
            }
        }

        void PatientListView_Tapped(object sender, System.EventArgs e)
        {
            _searchBar.Unfocus();
        }

        private void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                return;
            }
            if (_patientListView.ItemsSource == null)
            {
                return;
            }
            if (!(_patientListView.ItemsSource is System.Collections.Generic.IEnumerable<object> IE) || IE.IsNullOrEmpty()) { 
                return;
            }

            // Item 0 leaving view means the list scrolled down from its top.
            if (e.ItemIndex == 0)
            {
                _searchBar.Unfocus();
            }
            return;
        }
    }
}
