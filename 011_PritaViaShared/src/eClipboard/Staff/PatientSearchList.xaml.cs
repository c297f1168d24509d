/*
 * Code-behind for a patient search list: it wires the view model's search-failure callback to an
 * animation, and it takes focus off the search bar when the list is tapped or, except on Android,
 * when the first item scrolls out of view.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PatientSearchList : ContentViewBase
	{
		public PatientSearchList ()
		{
			InitializeComponent ();
			// The context is read once, right after XAML loading, so a PatientSearchVM assigned
			// later never gets this callback.
			var vm = BindingContext as PatientSearchVM;
			if ( vm != null )
			{
				vm.OnSearchFailed = () => _failedAnimationView.PlayAnimation();
			}
		}

		void PatientListView_Tapped(object sender, System.EventArgs e)
		{
			_searchBar.Unfocus();
		}

		void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
		{
			if ( Device.RuntimePlatform != Device.Android &&
				_patientListView.ItemsSource is IEnumerable<object> &&
				!( _patientListView.ItemsSource as IEnumerable<object> ).IsNullOrEmpty() &&
				e.ItemIndex == 0 )
			{
				_searchBar.Unfocus();
			}
		}
	}
}
