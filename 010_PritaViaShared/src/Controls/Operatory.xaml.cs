/*
 * Xamarin.Forms view, its XAML compiled at build time, exposing a bindable HourHeight that
 * defaults to 70.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class Operatory : PritaVia.Base.ContentViewBase {
    /// <summary>
    /// The default is written 70.0 because it must match typeof(double); an int default fails
    /// Create's type check.
    /// </summary>
    public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
              nameof(HourHeight),
              typeof(double),
              typeof(Operatory),
              70.0);

    public double HourHeight {
      get { return (double)GetValue(HourHeightProperty); }
      set { SetValue(HourHeightProperty, value); }
    }

    public Operatory() {
      InitializeComponent();
    }
  }
}
