/*
 * Binds the page to its SheetVM and, each time the view model reports a sheet set, scrolls the
 * main view to the top after 250 ms.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase
	{
		public SheetPage(SheetVM vm)
		{
			InitializeComponent();
      vm.OnSheetSet =
        () =>
        {
          Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
          {
            ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);
            // Returning false stops the timer, so each sheet set scrolls only once.
            return false;
          });
        };
      BindingContext = vm;
		}
	}
}
