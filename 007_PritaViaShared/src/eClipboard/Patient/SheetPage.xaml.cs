/*
 * Shows a SheetVM as this page's binding context and, each time the view model reports a sheet was
 * set, scrolls the main view back to the top after a 250 ms delay.
 */
using System;

using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.ViewModel.Patient;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase
	{
		public SheetPage(SheetVM vm)
		{
            InitializeComponent();
            // Assigning replaces any handler already stored in OnSheetSet.
            vm.OnSheetSet = () => {
                Device.StartTimer(TimeSpan.FromMilliseconds(250),() =>{
                    ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX,0,true);
                    // Returning false makes the timer fire only once; the scroll keeps the current
                    // horizontal offset.
                    return false;
                });
            };
            BindingContext = vm;
		}
	}
}
