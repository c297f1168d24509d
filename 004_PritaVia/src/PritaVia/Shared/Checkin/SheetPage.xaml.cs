/*
 * Binds the page to its view model and, whenever the view model invokes its OnSheetSet callback,
 * scrolls the main view back to the top.
 */
namespace PritaVia.Shared.Checkin
{
    using System;
    using PritaVia.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PageBase
    {
        public SheetPage(SheetVM vm)
        {
            InitializeComponent();

            vm.OnSheetSet = () => {
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
                    // Keeps the current horizontal offset and animates only the vertical scroll to
                    // zero.
                    ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);
                    // Returning false stops the timer, so each callback scrolls just once.
                    return false;
                });
            };

            BindingContext = vm;
        }
    }
}
