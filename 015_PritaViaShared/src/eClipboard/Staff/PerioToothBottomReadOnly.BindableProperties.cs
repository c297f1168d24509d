/*
 * Registers bindable properties for the read-only tooth view, so XAML or bound data can set its
 * frame width, frame height and label visibility. Each is created with a typed default and TwoWay
 * as its default binding mode, so a binding that names no mode also writes changes back to its
 * source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
  public partial class PerioToothBottomReadOnly : ContentViewBase {

    /// <summary>
    /// The default is written as 20.0f because Create checks that the default matches the declared
    /// float type, and a double literal would fail when the class registers its properties.
    /// </summary>
    public static BindableProperty FrameWidthProperty =
                            BindableProperty.Create("FrameWidth",
                                                      typeof(float),
                                                      typeof(PerioToothBottomReadOnly),
                                                      defaultValue: 20.0f,
                                                      defaultBindingMode: BindingMode.TwoWay
                                                    );
    /// <summary>
    /// The height defaults to 30 against a width of 20, so a view with neither value set is taller
    /// than it is wide.
    /// </summary>
    public static BindableProperty FrameHeightProperty =
                            BindableProperty.Create("FrameHeight",
                                                      typeof(float),
                                                      typeof(PerioToothBottomReadOnly),
                                                      defaultValue: 30.0f,
                                                      defaultBindingMode: BindingMode.TwoWay
                                                    );
    /// <summary>
    /// Labels stay hidden unless this is set to true.
    /// </summary>
    public static BindableProperty DoShowLabelsProperty =
                            BindableProperty.Create("DoShowLabels",
                                                      typeof(bool),
                                                      typeof(PerioToothBottomReadOnly),
                                                      defaultValue: false,
                                                      defaultBindingMode: BindingMode.TwoWay
                                                    );
  }

}
