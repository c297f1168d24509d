/*
 * Lets a clinician switch clinics from a picker that shows each clinic's Abbr; picking one has
 * SecuritySettingsVM switch to that clinic's number with a new ClinicianHomeVM. With one clinic or
 * none, the picker is hidden and never wired.
 */
using PritaVia.Base;
using PritaVia.Base.Controls;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicianSettings : PageBase
    {
        public ClinicianSettings()
        {
            InitializeComponent();
            _clinicPicker.ItemSelected += ClinicSelected;
            _clinicPicker.DisplayMemberPath = "Abbr";
        }

        public ClinicianSettings(List<ClinicX> listClinics, int selectedClinicIndex)
        {
            InitializeComponent();
            // A single clinic leaves nothing to switch to.
            if (listClinics.Count <= 1)
            {
                _clinicPicker.IsVisible = false;
                return;
            }
            _clinicPicker.DisplayMemberPath = "Abbr";
            _clinicPicker.ItemsSource = listClinics;
            _clinicPicker.SelectedIndex = selectedClinicIndex;
            // Attaching after SelectedIndex is set keeps the initial selection from triggering a
            // switch.
            _clinicPicker.ItemSelected += ClinicSelected;
        }

        async void ClinicSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selected item must be a ClinicX, or this cast throws.
            await SecuritySettingsVM.SwitchClinics(((ClinicX)e.SelectedItem).ClinicNum, new ClinicianHomeVM());
        }
    }
}
