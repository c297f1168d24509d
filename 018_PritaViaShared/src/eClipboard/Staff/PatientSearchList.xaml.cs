/*
 * Code-behind for a patient search view: it plays an animation when the bound view model reports a
 * failed search, and unfocuses the search bar on list taps or, off Android, when row 0 disappears.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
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

            // Only a PatientSearchVM already set when InitializeComponent returns gets the
            // callback.
            var vm = this.BindingContext as PatientSearchVM;
            if (null != vm)
            {
                vm.OnSearchFailed = () => _failedAnimationView.PlayAnimation();
            }
        }

        void PatientListView_Tapped(object sender, EventArgs e)
        {
            _searchBar.Unfocus();
        }

        void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // An ItemsSource that is not IEnumerable<object> counts as empty and skips the branch.
            if (Device.RuntimePlatform != Device.Android && null != _patientListView.ItemsSource && !((_patientListView.ItemsSource as IEnumerable<object>)?.IsNullOrEmpty() ?? true))
            {
                // On iOS ODListView_ItemDisappearing shifts the keyboard up
                if (e.ItemIndex == 0)
                {
                    _searchBar.Unfocus();
                }
            }
        }
	}
}
