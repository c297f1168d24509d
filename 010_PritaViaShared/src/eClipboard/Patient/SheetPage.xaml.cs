/*
 * Shows a sheet from its view model: whenever the view model reports a new sheet, the page scrolls
 * back to the top. Navigation gestures are turned off while the page is built.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PageBase
    {
        public SheetPage(SheetVM vm)
        {
            InitializeComponent();

            vm.OnSheetSet = () =>
            {
                // Waits 250 ms, then scrolls to the top and keeps the current horizontal offset.
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);
                    // Returning false stops the timer after a single run.
                    return false;
                });
            };

            BindingContext = vm;
            NavigationManager.Inst.SetIsGestureEnabled(false);
        }
    }
}
