/*
 * Defines a XAML-backed view with bindable properties for a tooth object and four indicator
 * colors. The static constructor registers these properties once for the type, before any instance
 * exists. The instance constructor then builds the visual tree.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
  public partial class PerioToothBottom : ContentViewBase
  {
    static PerioToothBottom() {
      ToothProperty = BindableProperty.Create("Tooth", typeof(PerioToothBindable), typeof(PerioToothTop), default(PerioToothBindable), BindingMode.OneWay, null);
      // Each color defaults to red and binds one way, so a change in the source updates the view
      // but the view never writes back.
      PlaqueColorProperty = BindableProperty.Create(nameof(PlaqueColor), typeof(Color), typeof(PerioEntryButtonView), Color.Red, BindingMode.OneWay, null);
      CalculusColorProperty = BindableProperty.Create(nameof(CalculusColor), typeof(Color), typeof(PerioEntryButtonView), Color.Red, BindingMode.OneWay, null);
      BleedingColorProperty = BindableProperty.Create(nameof(BleedingColor), typeof(Color), typeof(PerioEntryButtonView), Color.Red, BindingMode.OneWay, null);
      SuppurationColorProperty = BindableProperty.Create(nameof(SuppurationColor), typeof(Color), typeof(PerioEntryButtonView), Color.Red, BindingMode.OneWay, null);
    }

    public PerioToothBottom()
    {
      InitializeComponent();
    }
  }
}
