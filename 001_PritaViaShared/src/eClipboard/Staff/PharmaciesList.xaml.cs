/*
 * Backs a XAML content view, compiled at build time, whose constructor only loads the layout
 * declared in markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmaciesList : ContentViewBase
    {
        #region Constructors

        public PharmaciesList()
        {
            // Builds the controls declared in XAML; without this call the view renders empty.
            InitializeComponent();
        }

        #endregion
    }
}
