/*
 * Shows a sheet view model, scrolls back to the top whenever the model invokes OnSheetSet, and
 * turns off navigation gestures.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using PritaVia.Base;
using WeldaNex;
using System;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase {
		public SheetPage(SheetVM vm) {
			InitializeComponent();
			vm.OnSheetSet = () => {
				Device.StartTimer(TimeSpan.FromMilliseconds(250),() => {
					ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX,0,true);
					// Returning false stops the timer, so the scroll runs only once.
					return false;
				});
			};
			BindingContext=vm;
			NavigationManager.Inst.SetIsGestureEnabled(false);
		}
	}
}
