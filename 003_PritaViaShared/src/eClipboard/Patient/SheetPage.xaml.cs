/*
 * Binds the page to the given SheetVM, scrolls the main view to the top 250 ms after each sheet is
 * set, and disables navigation gestures except under mobile web.
 */
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
	/// <summary>
	/// Enable Xamarin XAML compilation
	/// Do not remove partial in declaration
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase
	{
		#region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		public SheetPage(SheetVM vm)
		{
			InitializeComponent ();
			vm.OnSheetSet = () => {
				// Returning false makes the timer fire only once; passing ScrollX keeps the
				// horizontal position while only the vertical offset resets to 0.
				Device.StartTimer(TimeSpan.FromMilliseconds(250), () => {
					ScrollViewMain.ScrollToAsync(ScrollViewMain.ScrollX, 0, true);
					return false;
				});
			};
			BindingContext = vm;
			if (AlvoNorTarget.MobileWeb != PersistentProperties.AppCur) {
				NavigationManager.Inst.SetIsGestureEnabled(false);
			}
		}
		#endregion
	}
}
