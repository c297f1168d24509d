/*
 * Extends the SignaturePad view with bindable properties, so pages can bind the drawn points, the
 * strokes, a validation group, a required flag and its error message through XAML. It also keeps
 * the pad's height tied to its width. Each property reads and writes its value through the
 * Xamarin.Forms bindable-property system. The constructor loads the XAML and then hooks resizing.
 */
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODSignaturePadView : SignaturePad.Forms.SignaturePadView
    {
        /// <summary>
        /// Defaults to two-way binding, so a value set on the view flows back to the bound source
        /// as well as coming from it.
        /// </summary>
        public static readonly BindableProperty PointsBindableProperty = BindableProperty.Create(propertyName: nameof(PointsBindable), returnType: typeof(IEnumerable<Point>), declaringType: typeof(ODSignaturePadView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public IEnumerable<Point> PointsBindable
        {
            get => (IEnumerable<Point>)GetValue(PointsBindableProperty);
            set => SetValue(PointsBindableProperty, value);
        }
        /// <summary>
        /// Binds one way only, from the source to the view. The outer sequence holds one inner
        /// sequence of points for each stroke.
        /// </summary>
        public static readonly BindableProperty StrokesBindableProperty = BindableProperty.Create(propertyName: nameof(StrokesBindable), returnType: typeof(IEnumerable<IEnumerable<Point>>), declaringType: typeof(ODSignaturePadView), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public IEnumerable<IEnumerable<Point>> StrokesBindable
        {
            get => (IEnumerable<IEnumerable<Point>>)GetValue(StrokesBindableProperty);
            set => SetValue(StrokesBindableProperty, value);
        }

        public static readonly BindableProperty GroupValidatorProperty = BindableProperty.Create(propertyName: nameof(GroupValidator), returnType: typeof(ValidationGroupBehavior), declaringType: typeof(ODSignaturePadView), defaultValue: default(ValidationGroupBehavior), defaultBindingMode: BindingMode.OneWay);
        public ValidationGroupBehavior GroupValidator
        {
            get { return (ValidationGroupBehavior)GetValue(GroupValidatorProperty); }
            set { SetValue(GroupValidatorProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so the pad counts as optional unless a page sets this.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(propertyName: nameof(IsRequired), returnType: typeof(bool), declaringType: typeof(ODSignaturePadView), defaultValue: false, defaultBindingMode: BindingMode.OneWay);
        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        public static readonly BindableProperty IsRequiredErrorMessageProperty = BindableProperty.Create(propertyName: nameof(IsRequiredErrorMessage), returnType: typeof(string), declaringType: typeof(ODSignaturePadView), defaultValue: default(string), defaultBindingMode: BindingMode.OneWay);
        public string IsRequiredErrorMessage
        {
            get { return (string)GetValue(IsRequiredErrorMessageProperty); }
            set { SetValue(IsRequiredErrorMessageProperty, value); }
        }

        public ODSignaturePadView()
        {
            InitializeComponent();
            // Each resize recomputes the requested height as two ninths of the current width, a
            // 9:2 shape. For example, a width of 450 gives 450 / 9 * 2 = 100. Width is a double,
            // so the division does not truncate.
            this.SizeChanged += (s, e) => this.HeightRequest = this.Width / 9 * 2;
        }
    }
}
