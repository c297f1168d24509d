/*
 * Binds a sheet view model to the page and, each time the view model reports a sheet was set,
 * scrolls the main view back to the top after a short delay.
 */
using System;
using PritaVia.Base;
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

            vm.OnSheetSet = () =>
            {
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);
                    // Returning false stops the timer, so each sheet set triggers one scroll.
                    return false;
                });
            };
            BindingContext = vm;
            NavigationManager.Inst.SetIsGestureEnabled(false);
        }
    }
}
