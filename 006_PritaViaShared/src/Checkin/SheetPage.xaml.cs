/*
 * Binds the page to the given view model and hooks its sheet-set callback so the main scroll view
 * returns to the top a quarter second later.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using System;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Checkin;

namespace PritaVia.Shared.Checkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase
	{
		public SheetPage (SheetVM vm)
        {
            InitializeComponent ();

            vm.OnSheetSet = () =>
            {
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    //Keep the Top of the Form in View.
                    ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);

                    // Returning false stops the timer, so each callback scrolls only once.
                    return false;
                });
            };

            BindingContext = vm;
        }
	}
}
