using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PageBase
	{
		public SheetPage (SheetVM vm)
		{
			InitializeComponent ();

			vm.OnSheetSet = () =>
			{
				//This is a hack to get around the Android behavior of setting the focus/scroll down rather than remaining at the top.
				//The design of this app forces all controls to not be in a good place until the sheet is loaded, so we must scroll
				//up to the top after the sheet is loaded.
				Device.StartTimer(TimeSpan.FromMilliseconds(250),() =>
				{
					ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX,0,true);
					// Returning false makes the timer one-shot, so each sheet load scrolls to the
					// top only once.
					return false;
				});
			};

			BindingContext = vm;

			// Gesture navigation is turned off when this page is built.
			NavigationManager.Inst.SetIsGestureEnabled(false);

		}
	}
}
