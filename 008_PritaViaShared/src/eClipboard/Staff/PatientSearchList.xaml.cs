/*
 * Code-behind for a patient search view that plays a failure animation when the view model reports
 * a failed search, and takes focus off the search bar on list taps or when the first row scrolls
 * away.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSearchList : ContentViewBase
    {
        public PatientSearchList()
        {
            this.InitializeComponent();

            // The callback is attached only if the binding context is already a PatientSearchVM
            // right after InitializeComponent; a context set later gets none.
            if (this.BindingContext is PatientSearchVM vm) {
                vm.OnSearchFailed = () => {
                    this._failedAnimationView.PlayAnimation();
                };
            }
        }

        void PatientListView_Tapped(object sender, System.EventArgs e)
        {
            this._searchBar.Unfocus();
        }

        void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // On Android, scrolling never changes search-bar focus.
            if (Device.RuntimePlatform == Device.Android) {
                return;
            }
            if (!(this._patientListView.ItemsSource is IEnumerable<object> enumValues) || enumValues.IsNullOrEmpty()) {
                return;
            }

            // Only the first row leaving view takes focus off the search bar.
            if (e.ItemIndex == 0) {
                this._searchBar.Unfocus();
            }
        }
    }
}
