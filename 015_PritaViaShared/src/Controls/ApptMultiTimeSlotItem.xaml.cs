/*
 * Code-behind for a StackLayout item that holds an hour height and two asynchronous drag commands
 * as bindable properties, so a parent view can push them in through bindings. Its XAML is compiled
 * at build time and loaded by the constructor.
 */
using PritaVia.Base;
using PritaVia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	/// <summary>
	/// This is the top level ItemTemplate for each inner CollectionView for each Operatory.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApptMultiTimeSlotItem : StackLayout {
		#region Bindable Properties
		/// <summary>
		/// Defaults to 70.0 and flows only from source to this item; every change runs
		/// HourHeightPropertyChanged.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(ApptMultiTimeSlotItem), 70.0, BindingMode.OneWay, null, HourHeightPropertyChanged);
		public double HourHeight {
			get => (double)GetValue(HourHeightProperty);
			set => SetValue(HourHeightProperty, value);
		}

		/// <summary>
		/// Null until bound; this code-behind stores the command but never executes it.
		/// </summary>
		public static readonly BindableProperty AppointmentDragStartCommandProperty = BindableProperty.Create(nameof(AppointmentDragStartCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, BindingMode.OneWay);
		public IAsyncCommand AppointmentDragStartCommand {
			get => (IAsyncCommand)GetValue(AppointmentDragStartCommandProperty);
			set => SetValue(AppointmentDragStartCommandProperty, value);
		}

		/// <summary>
		/// Stored like the start command, with a null default and one-way flow.
		/// </summary>
		public static readonly BindableProperty AppointmentDragCompletedCommandProperty = BindableProperty.Create(nameof(AppointmentDragCompletedCommand), typeof(IAsyncCommand), typeof(AppointmentTimeSlotItem), null, BindingMode.OneWay);
		public IAsyncCommand AppointmentDragCompletedCommand {
			get => (IAsyncCommand)GetValue(AppointmentDragCompletedCommandProperty);
			set => SetValue(AppointmentDragCompletedCommandProperty, value);
		}

		#endregion Bindable Properties

		#region Methods - Bindable Property Handlers

		/// <summary>
		/// Casts the sender to this item and writes the new value back through the CLR setter.
		/// </summary>
		private static void HourHeightPropertyChanged(BindableObject bindable,object oldValue, object newValue) {
			var item = (ApptMultiTimeSlotItem)bindable;
			item.HourHeight = (double)newValue;
		}

		#endregion Methods - Bindable Property Handlers

		/// <summary>
		/// InitializeComponent builds the compiled XAML tree, so it must run before any named child
		/// is used.
		/// </summary>
		public ApptMultiTimeSlotItem() {
			InitializeComponent();
		}
	}
}
