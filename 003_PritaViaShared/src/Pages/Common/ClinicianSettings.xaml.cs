/*
 * Lets a clinician switch clinics with a picker that lists each clinic by its Abbr; choosing one
 * calls SecuritySettingsVM.SwitchClinics with that clinic's number and a new ClinicianHomeVM.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClinicianSettings : PageBase {
		public ClinicianSettings() {
			InitializeComponent();
			_clinicPicker.ItemSelected += ClinicSelected;
			_clinicPicker.DisplayMemberPath = nameof(ClinicX.Abbr);
		}

		public ClinicianSettings(List<ClinicX> listClinics, int selectedClinicIndex) {
			InitializeComponent();
			// With one clinic or none, the picker is hidden and no handler is attached.
			if(listClinics.Count > 1) {
				_clinicPicker.DisplayMemberPath = nameof(ClinicX.Abbr);
				_clinicPicker.ItemsSource = listClinics;
				_clinicPicker.SelectedIndex = selectedClinicIndex;
				// Subscribing after SelectedIndex is set keeps the starting selection from
				// triggering a clinic switch.
				_clinicPicker.ItemSelected += ClinicSelected;
			}
			else {
				_clinicPicker.IsVisible = false;
			}
		}

		private async void ClinicSelected(object sender,SelectedItemChangedEventArgs e) {
			await SecuritySettingsVM.SwitchClinics(((ClinicX)e.SelectedItem).ClinicNum,new ClinicianHomeVM());
		}
	}
}
