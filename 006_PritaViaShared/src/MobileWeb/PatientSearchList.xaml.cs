/*
 * Dismisses the search bar's keyboard when the patient list is tapped or, except on Android, when
 * its first item scrolls away, and plays the failure animation when the view model reports a
 * failed search.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class PatientSearchList : ContentViewBase
	{

		public PatientSearchList()
		{
			InitializeComponent();
			// Only a view model already set as binding context by InitializeComponent gets the
			// callback; one assigned later is not hooked.
			var patientSearchVM = BindingContext as PatientSearchVM;
			if(patientSearchVM!=null){
				patientSearchVM.OnSearchFailed = () => {
					_failedAnimationView.PlayAnimation();
				};
			}
		}

		void PatientListView_Tapped(System.Object sender, System.EventArgs e)
		{
			_searchBar.Unfocus();
		}

		void ODListView_ItemDisappearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
		{
			if(Device.RuntimePlatform!="Android"
				 && _patientListView.ItemsSource is IEnumerable<object> source
				 && !source.IsNullOrEmpty()
				 && e.ItemIndex==0){

				_searchBar.Unfocus();
			}
		}
	}
}
