/*
 * Gives the onItemSelected callback to the page's MainMenuVM binding context, if it is one, so it
 * runs after each menu selection.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin
{
	public partial class MainMenuPage : PageBase
	{
		public MainMenuPage(Action onItemSelected) {
			InitializeComponent();
			if(BindingContext is MainMenuVM mainMenuVM) {
				mainMenuVM.OnItemSelected = onItemSelected;
			}
		}
	}
}
