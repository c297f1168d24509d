/*
 * Plays a failure animation when the view model reports a failed search, and drops search-bar
 * focus on list taps or when the first item scrolls off screen.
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
        public PatientSearchList ()
        {
            InitializeComponent ();
            // Wired only if the XAML-set context is already the view model.
            if (BindingContext is PatientSearchVM vm) {
                vm.OnSearchFailed = () => {
                    _failedAnimationView.PlayAnimation();
                };
            }
        }
        private void PatientListView_Tapped (object sender, EventArgs e)
        {
            _searchBar.Unfocus();
        }

        private void ODListView_ItemDisappearing (object sender, ItemVisibilityEventArgs e)
        {
            if (Device.RuntimePlatform == "Android" || !(_patientListView.ItemsSource is IEnumerable<object> items) || items.IsNullOrEmpty()) {
                return;
            }
            // Index 0 leaving view means the list scrolled past its top.
            if (e.ItemIndex == 0) {
                _searchBar.Unfocus();
            }
        }
    }
}
