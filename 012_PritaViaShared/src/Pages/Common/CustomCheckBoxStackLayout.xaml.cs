/*
 * Shows three check boxes in a grid, lets at most two be checked at once and reports every change
 * to the parent through OnCheckChanged. A check that would make a third is undone at once.
 * ResetAll unchecks everything. Both paths end by raising the same event, and readers get the
 * current choice from CheckedButtonList.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomCheckBoxStackLayout : StackLayout {
		#region Variables
		public EventHandler OnCheckChanged { get; set; }
		#endregion

		#region Constructor
		public CustomCheckBoxStackLayout() {
			InitializeComponent();
			GetDataFromLocal();
		}
		#endregion

		#region Events
		private void OnCheckBoxCheckChanged(object sender, CheckedChangedEventArgs e) {
			// The count is taken after the box has already changed, so a third check shows up here
			// as 3 and is reverted in the else branch.
			if (GetNumChecked() <= 2) {
				SetDataToLocal();
				UpdateParent();
			}
			else {
				((CheckBox)sender).IsChecked = false;
				UpdateParent();
			}
		}


		#endregion

		#region Public Functions
		[JsonIgnore]
		public List<string> CheckedButtonList {
			// Rebuilt from the grid on every read; the list itself is never stored.
			get { return GetCheckedButtonList(); }
			set { value = GetCheckedButtonList(); }
		}

		public void ResetAll() {
			for (int i = 0; i < CheckBox_Grid.Children.Count; i++) {
				CheckBox currentBox = CheckBox_Grid.Children[i] as CheckBox;
				currentBox.IsChecked = false;
			}
			SetDataToLocal();
			UpdateParent();
		}
		#endregion

		#region Private Functions
		private void UpdateParent() {
			// Subscribers get this control as sender and null event args.
			OnCheckChanged?.Invoke(this, null);
		}
		#endregion

		#region Helper Functions

		private int GetNumChecked() {
			// Only the first three grid children are read, each cast to CheckBox, and true
			// converts to 1; with home and wireless checked the result is 1 + 0 + 1 = 2.
			bool home = ((CheckBox)CheckBox_Grid.Children[0]).IsChecked;
			bool work = ((CheckBox)CheckBox_Grid.Children[1]).IsChecked;
			bool wireless = ((CheckBox)CheckBox_Grid.Children[2]).IsChecked;
			return Convert.ToInt32(home) + Convert.ToInt32(work) + Convert.ToInt32(wireless);
		}

		private List<string> GetCheckedButtonList() {
			List<string> checkedButtonList = new List<string>();
			// ClassIds are added in grid order, so the list holds zero to three entries and is
			// empty when nothing is checked.
			if (((CheckBox)CheckBox_Grid.Children[0]).IsChecked) {
				checkedButtonList.Add(((CheckBox)CheckBox_Grid.Children[0]).ClassId);
			}
			if (((CheckBox)CheckBox_Grid.Children[1]).IsChecked) {
				checkedButtonList.Add(((CheckBox)CheckBox_Grid.Children[1]).ClassId);
			}
			if (((CheckBox)CheckBox_Grid.Children[2]).IsChecked) {
				checkedButtonList.Add(((CheckBox)CheckBox_Grid.Children[2]).ClassId);
			}
			return checkedButtonList;
		}
		#endregion

		#region Data Functions
		#endregion

		#region Static Functions
		#endregion

		#region Local Functions
		private void GetDataFromLocal() {
		}

		private void SetDataToLocal() {
		}
		#endregion
	}
}
