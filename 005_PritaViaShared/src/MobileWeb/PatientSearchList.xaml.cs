using PritaVia.Base;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.MobileWeb;
using PatientSearchVM = PritaVia.Shared.eClipboard.Staff.PatientSearchVM;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientSearchList : ContentViewBase
	{
		public PatientSearchList()
		{
			InitializeComponent();

			// Only hooked up if BindingContext is already a PatientSearchVM at this point; a
			// context assigned later leaves OnSearchFailed unset.
			if (BindingContext is PatientSearchVM viewModel)
			{
				// Replays the failure animation each time a search fails.
				viewModel.OnSearchFailed = () => _failedAnimationView.PlayAnimation();
			}
		}

		/// <summary>
		/// Tapping the list dismisses the search keyboard.
		/// </summary>
		void PatientListView_Tapped(System.Object sender, System.EventArgs e)
		{
			_searchBar.Unfocus();
		}

		/// <summary>
		/// Index 0 disappearing means the list scrolled away from the top, so the keyboard is
		/// dismissed.
		/// </summary>
		private void ODListView_ItemDisappearing(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
		{
			// Skip on Android
			if (Device.RuntimePlatform == Device.Android) { return; }

			// Item source is not set, skip
			if (_patientListView.ItemsSource == null) { return; }

			// Collection is not enumerable, skip
			if (!(_patientListView.ItemsSource is IEnumerable<object> items)) { return; }

			// Skip if the collection is empty
			if (items.IsNullOrEmpty()) { return; }

			// If the first item is not visible, unfocus the search bar
			if (e.ItemIndex == 0)
			{
				_searchBar.Unfocus();
			}
		}
	}
}
