/*
 * Binds the page to its view model and scrolls the main view back to the top when the view model
 * invokes its sheet-set callback.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Plugin.Media.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PageBase
    {
        public SheetPage(SheetVM vm)
        {
            InitializeComponent();
            vm.OnSheetSet = () =>
            {
                // Waits 250 ms, then scrolls to the top with animation while keeping the
                // horizontal offset; returning false makes the timer fire only once.
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);
                    return false;
                });
            };
            BindingContext = vm;
        }
    }
}
