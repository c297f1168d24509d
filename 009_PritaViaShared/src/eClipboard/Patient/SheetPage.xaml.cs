/*
 * Binds the sheet page to its view model and scrolls the main view back to the top whenever the
 * model invokes its sheet-set callback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase {
		public SheetPage(SheetVM vm) {
			InitializeComponent();
			vm.OnSheetSet=delegate () {
				// Returning false runs the scroll once, 250 ms later.
				Device.StartTimer(TimeSpan.FromMilliseconds(250),()=>{
					ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX,0,true);
					return false;
				});
			};
			BindingContext=vm;
			NavigationManager.Inst.SetIsGestureEnabled(false);
		}
	}
}
