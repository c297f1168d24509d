/*
 * A Xamarin.Forms content view, compiled from XAML, that exposes bindable settings: the height of
 * one hour, plus async commands for when an appointment drag starts, is dropped and completes.
 * Each public property wraps a static BindableProperty, so parents can set or bind these values.
 */
using WeldaNex;
using Rg.Plugins.Popup.Popups;
using Rg.Plugins.Popup.Services;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using PritaVia.Shared.Controls;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.Controls
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class Operatory: ContentViewBase
  {
    /// <summary>
    /// Defaults to 70 when not set; the 70d literal keeps the default a double, matching the
    /// declared type.
    /// </summary>
    public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(Operatory), 70d);
    /// <summary>
    /// Null by default, so no drop command exists until one is bound; a set command receives an
    /// AppointmentDragDropData argument.
    /// </summary>
    public static readonly BindableProperty AppointmentDropCommandProperty = BindableProperty.Create("AppointmentDropCommand", typeof(IAsyncCommand<AppointmentDragDropData>), typeof(Operatory), null);
    public static readonly BindableProperty AppointmentDragStartCommandProperty = BindableProperty.Create("AppointmentDragStartCommand", typeof(IAsyncCommand), typeof(Operatory), null);
    public static readonly BindableProperty AppointmentDragCompletedCommandProperty = BindableProperty.Create("AppointmentDragCompletedCommand", typeof(IAsyncCommand), typeof(Operatory), null);

    /// <summary>
    /// Goes through GetValue and SetValue so that bindings and styles see every change.
    /// </summary>
    public double HourHeight { get => (double)GetValue(HourHeightProperty); set => SetValue(HourHeightProperty, value); }
    public IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand { get => (IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); set => SetValue(AppointmentDropCommandProperty, value); }

    public IAsyncCommand AppointmentDragStartCommand { get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty); set => SetValue(AppointmentDragStartCommandProperty, value); }
    public IAsyncCommand AppointmentDragCompletedCommand { get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty); set => SetValue(AppointmentDragCompletedCommandProperty, value); }

    public Operatory()
    {
      // Loads the compiled XAML; named child elements exist only after this call.
      InitializeComponent();
      
    }

    void timeSlots_ChildAdded(object sender, ElementEventArgs e)
    {
    }

  }
}
