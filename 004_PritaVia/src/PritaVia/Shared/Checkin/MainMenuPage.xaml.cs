/*
 * Creates the menu page and passes the selection callback to its MainMenuVM when the binding
 * context is one.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
	public partial class MainMenuPage : PageBase {
		public MainMenuPage(Action onItemSelected) {
			InitializeComponent();
			MainMenuVM inst = BindingContext as MainMenuVM;
			if(inst!=null) {
				inst.OnItemSelected=onItemSelected;
			}
		}
	}
}
