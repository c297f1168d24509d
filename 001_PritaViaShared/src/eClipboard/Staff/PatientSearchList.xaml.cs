using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSearchList : ContentViewBase {
        public PatientSearchList() {
            InitializeComponent();
            // The hook is wired only if a PatientSearchVM is already the BindingContext here; one
            // set later never gets OnSearchFailed.
            if (BindingContext is PatientSearchVM patintSearchVM) {
                patintSearchVM.OnSearchFailed = () => _failedAnimationView.PlayAnimation();
            }
        }

		void PatientListView_Tapped(object sender,EventArgs e) {
            _searchBar.Unfocus();
        }

		void ODListView_ItemDisappearing(object sender,ItemVisibilityEventArgs e) {
			// When items are shown on iOS, it auto-scrolls down by 1 height.
			// This causes a keyboard hide event on iOS when infinite scroll items are shown and the keyboard is shown because tapListView unfocuses.
			// Then, cells disappear when scrolling, but it overflows over the searchbar so _searchBar.Unfocus is still called.
			// Work around this by filtering for the first element disappearing before dismissing the keyboard.
			if(Device.RuntimePlatform==Device.Android) {
				// Android lacks the iOS auto-scroll, so disappearing rows never dismiss the
				// keyboard there.
				return;
			}
			// Nothing to filter on when the source isn't an object sequence or has no patients;
			// the iOS auto-scroll workaround only matters once rows exist.
			if(!(_patientListView.ItemsSource is IEnumerable<object> patients) || patients.IsNullOrEmpty()) {
				return;
			}
			if(e.ItemIndex==0) {
				_searchBar.Unfocus();
			}
		}

	}
}
