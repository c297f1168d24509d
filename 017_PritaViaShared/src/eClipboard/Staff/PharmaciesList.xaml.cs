/*
 * Code-behind for a content view whose markup is compiled at build time and which adds no logic of
 * its own.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList : ContentViewBase
    {
        #region Construct/Destruct
        public PharmaciesList()
        {
            // Builds the view's elements from the compiled XAML, so any named elements are usable
            // only after this call.
            InitializeComponent();
        }
        #endregion
    }
}
