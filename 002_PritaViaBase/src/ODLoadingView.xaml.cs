/*
 * Declares a XAML-compiled content view that stores a view, a loading flag and a size as bindable
 * properties, so markup, styles and bindings can set them; each CLR property only forwards to
 * GetValue or SetValue.
 */
using FFImageLoading.Forms;
using Lottie.Forms;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODLoadingView : ContentViewBase
    {
        public ODLoadingView()
        {
            // Builds the children declared in the XAML, so it must run before they are used.
            InitializeComponent();
        }

        public View LoadedView
        {
            get => (View)GetValue(LoadedViewProperty);
            set => SetValue(LoadedViewProperty, value);
        }
        /// <summary>
        /// No default is given, so this starts as null.
        /// </summary>
        public static BindableProperty LoadedViewProperty = BindableProperty.Create(propertyName: nameof(LoadedView), returnType: typeof(View), declaringType: typeof(ODLoadingView));

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }
        /// <summary>
        /// Default binding is TwoWay, so changes made on the view flow back to a bound source; the
        /// value starts as false.
        /// </summary>
        public static BindableProperty IsLoadingProperty = BindableProperty.Create(propertyName: nameof(IsLoading), returnType: typeof(bool), declaringType: typeof(ODLoadingView), defaultBindingMode: BindingMode.TwoWay, defaultValue: false);

        public double LoadingSize
        {
            get => (double)GetValue(LoadingSizeProperty);
            set => SetValue(LoadingSizeProperty, value);
        }
        /// <summary>
        /// Holds 100 until something sets it.
        /// </summary>
        public static BindableProperty LoadingSizeProperty = BindableProperty.Create(propertyName: nameof(LoadingSize), returnType: typeof(double), declaringType: typeof(ODLoadingView), defaultValue: 100d);
    }
}
