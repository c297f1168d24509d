/*
 * A page that stores two caller-supplied views in bindable properties and fills its toolbar from
 * the second view's items.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplitPage : PageBase
    {
        #region "Properties"
        public View ViewPrimary
        {
            get { return (View)GetValue(ViewPrimaryProperty); }
            set { SetValue(ViewPrimaryProperty, value); }
        }

        public View ViewSecondary
        {
            get { return (View)GetValue(ViewSecondaryProperty); }
            set { SetValue(ViewSecondaryProperty, value); }
        }
        #endregion

        #region "Bindable Properties"
        /// <summary>
        /// Both properties default to null and bind one way, so values flow from a binding source
        /// into the page but page-side changes are not pushed back.
        /// </summary>
        public static BindableProperty ViewPrimaryProperty =
         BindableProperty.Create(nameof(ViewPrimary), typeof(View), typeof(SplitPage), null, BindingMode.OneWay);

        public static BindableProperty ViewSecondaryProperty =
         BindableProperty.Create(nameof(ViewSecondary), typeof(View), typeof(SplitPage), null, BindingMode.OneWay);
        #endregion

        public SplitPage(ContentViewBase viewPrimary, ContentViewBase viewSecondary) : base()
        {
            // The page's XAML is loaded before the views are assigned.
            InitializeComponent();

            ViewPrimary = viewPrimary;
            ViewSecondary = viewSecondary;

            // Only the secondary view supplies toolbar items, and viewSecondary must not be null
            // here.
            SetToolBarMenuItems(viewSecondary.ListToolbarItems);
        }
    }
}
