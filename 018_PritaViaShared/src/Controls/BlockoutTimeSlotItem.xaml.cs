/*
 * A StackLayout row for a blocked-out time slot, with its layout loaded from compiled XAML and two
 * bindable properties: an async command typed for AppointmentDragDropData, and the height of one
 * hour.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class BlockoutTimeSlotItem : StackLayout
  {
    /// <summary>
    /// No change callback is registered, so setting a new command runs no code in this class.
    /// </summary>
    public readonly static BindableProperty AppointmentDropCommandProperty = BindableProperty.Create(
      nameof(AppointmentDropCommand),
      typeof(PritaVia.Base.IAsyncCommand<AppointmentDragDropData>),
      typeof(BlockoutTimeSlotItem),
      propertyChanged: null);

    /// <summary>
    /// If HourHeight is never set, it reads as 70.0. Every later change calls
    /// HourHeightPropertyChanged.
    /// </summary>
    public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
      nameof(HourHeight),
      typeof(Double),
      typeof(BlockoutTimeSlotItem),
      defaultValue: 70.0,
      propertyChanged: HourHeightPropertyChanged);

    public double HourHeight { get => (double)GetValue(HourHeightProperty); set => SetValue(HourHeightProperty, value); }
    public PritaVia.Base.IAsyncCommand<AppointmentDragDropData> AppointmentDropCommand { get => (PritaVia.Base.IAsyncCommand<AppointmentDragDropData>)GetValue(AppointmentDropCommandProperty); set => SetValue(AppointmentDropCommandProperty, value); }

    private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var obj = (BlockoutTimeSlotItem)bindable;
      obj.HourHeight = (double)newValue;
    }

    public BlockoutTimeSlotItem()
    {
      // Loads the compiled XAML layout. The child elements it declares exist only after this call.
      InitializeComponent();
    }
  }
}
