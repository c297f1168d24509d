/*
 * Plays a failure animation when the bound search view model's failure callback fires, and
 * unfocuses the search bar on list taps or when the first row leaves view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientSearchList : ContentViewBase {
		public PatientSearchList() {
			InitializeComponent();
			// Only a view model already set as binding context when the constructor runs gets the
			// failure callback.
			if(BindingContext is PatientSearchVM vm) {
				vm.OnSearchFailed = () => _failedAnimationView.PlayAnimation();
			}
		}

		void PatientListView_Tapped(object sender,EventArgs e) {
			_searchBar.Unfocus();
		}

		void ODListView_ItemDisappearing(object sender,ItemVisibilityEventArgs e) {
			//Android constantly triggers Disappearing event. Only want to trigger reliably event visually dismissed
			if(Device.RuntimePlatform != Device.Android) {
				if(_patientListView.ItemsSource is System.Collections.Generic.IEnumerable<object> entries && !entries.IsNullOrEmpty()) {
					// Outside Android, row 0 disappearing means the list scrolled past its top.
					if(e.ItemIndex == 0) {
						_searchBar.Unfocus();
					}
				}
			}
		}
	}
}
