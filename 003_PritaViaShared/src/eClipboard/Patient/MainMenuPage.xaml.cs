using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient
{
	public partial class MainMenuPage : PageBase
	{
		public MainMenuPage(Action onItemSelected)
		{
			InitializeComponent();
			MainMenuVM vm = BindingContext as MainMenuVM;
			if (vm != null) {
				vm.OnItemSelected = () => {
					//This can happen in Android, but we don't want to close the master detail view and do nothing
					if (listViewPatientMenu.SelectedItem == null) {
						return;
					}
					onItemSelected.Invoke();
					// Clearing the selection lets the same item be chosen again.
					listViewPatientMenu.SelectedItem = null;
				};
			}
		}
	}
}
