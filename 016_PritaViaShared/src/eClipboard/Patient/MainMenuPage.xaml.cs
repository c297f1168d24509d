using System;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient {

	public partial class MainMenuPage:PageBase {
		public MainMenuPage(Action onItemSelected) {
			InitializeComponent();
			//Bindings get broken when using Xamarin UWP Custom Previewer.
			if(BindingContext is MainMenuVM mVM) {
				mVM.OnItemSelected=onItemSelected;
			}
		}
	}

}
