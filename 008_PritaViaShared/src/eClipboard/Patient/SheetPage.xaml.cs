/*
 * Binds the page to a SheetVM, scrolls it back to the top a quarter second after each sheet is
 * set, and turns off navigation gestures when the page is built.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase {


		public SheetPage(SheetVM vm) {
			InitializeComponent();

			vm.OnSheetSet = () => { 
				Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
					ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);
					// Returning false makes the timer run only once.
					return false;
				});
			};

			BindingContext = vm;

			NavigationManager.Inst.SetIsGestureEnabled(false);
		}
	}
}
