/*
 * Shows the staff patient search list, playing a failure animation when the bound view model
 * reports a failed search and unfocusing the search bar when the list is tapped or scrolled.
 */
using PritaVia.Base;
using System.Collections.Generic;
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

            // Only a view model already set by the XAML gets the hook; one assigned later never
            // triggers the animation.
            if (BindingContext is PatientSearchVM patientSearchVM)
            {
                patientSearchVM.OnSearchFailed = () =>
                {
                    _failedAnimationView.PlayAnimation();
                };
            }
        }

        void PatientListView_Tapped(object sender, System.EventArgs e)
        {
            _searchBar.Unfocus();
        }

        void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // Nothing happens on Android or when the list has no items.
            if (Device.RuntimePlatform == "Android" || !(_patientListView.ItemsSource is IEnumerable<object>)
                || (_patientListView.ItemsSource as IEnumerable<object>).IsNullOrEmpty())
            {
                return;
            }

            // The first row leaving view unfocuses the search bar.
            if (e.ItemIndex == 0)
            {
                _searchBar.Unfocus();
            }
        }
    }
}
