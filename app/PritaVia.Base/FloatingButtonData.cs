/*
 * Bindable set of settings for one floating button. Its values are only stored and read back, with
 * no change callbacks, so all layout and drawing happen in the view that reads them. The defaults
 * give a visible 50-unit button in the bottom-right corner with a white icon, and Color.Default
 * for the frame and hover colours. The drop command is an IAsyncCommand<object>, whose
 * ExecuteAsync can be awaited, while ButtonClickCommand takes any ICommand.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>One button of an ODMultiFloatingButtonView: where it floats, how it looks, what a tap runs, and what an appointment dropped on it
	///runs; ViewBehind is the content that the buttons float over.</summary>
	public class FloatingButtonData : BindableObject {
		/// <summary>
		/// The view is held by reference only; setting it here doesn't add it to any layout.
		/// </summary>
		public static readonly BindableProperty ViewBehindProperty=BindableProperty.Create(nameof(ViewBehind),typeof(View),typeof(FloatingButtonData),null);
		public static readonly BindableProperty LocationProperty=BindableProperty.Create(nameof(Location),typeof(ButtonLocation),typeof(FloatingButtonData),ButtonLocation.BottomRight);
		/// <summary>
		/// Each default value is shared by every instance; the reference-type defaults here are all
		/// null, so no instance shares a mutable default with another.
		/// </summary>
		public static readonly BindableProperty ButtonSizeProperty=BindableProperty.Create(nameof(ButtonSize),typeof(double),typeof(FloatingButtonData),50.0);
		public static readonly BindableProperty IsButtonVisibleProperty=BindableProperty.Create(nameof(IsButtonVisible),typeof(bool),typeof(FloatingButtonData),true);
		public static readonly BindableProperty ButtonImageSourceProperty=BindableProperty.Create(nameof(ButtonImageSource),typeof(ImageSource),typeof(FloatingButtonData),null);
		public static readonly BindableProperty IconColorProperty=BindableProperty.Create(nameof(IconColor),typeof(Color),typeof(FloatingButtonData),Color.White);
		public static readonly BindableProperty FrameBackgroundColorProperty=BindableProperty.Create(nameof(FrameBackgroundColor),typeof(Color),typeof(FloatingButtonData),Color.Default);
		public static readonly BindableProperty HoverColorProperty=BindableProperty.Create(nameof(HoverColor),typeof(Color),typeof(FloatingButtonData),Color.Default);
		public static readonly BindableProperty ButtonClickCommandProperty=BindableProperty.Create(nameof(ButtonClickCommand),typeof(ICommand),typeof(FloatingButtonData),null);
		/// <summary>
		/// Typing this as IAsyncCommand&lt;object&gt; lets a command from
		/// SetCommandReentranceBlockAsync&lt;object&gt; bind directly, so a second drop made while
		/// the first still runs is dropped.
		/// </summary>
		public static readonly BindableProperty ObjectDropCommandProperty=BindableProperty.Create(nameof(ObjectDropCommand),typeof(IAsyncCommand<object>),typeof(FloatingButtonData),null);

		public View ViewBehind { get => (View)GetValue(ViewBehindProperty); set => SetValue(ViewBehindProperty,value); }
		public ButtonLocation Location { get => (ButtonLocation)GetValue(LocationProperty); set => SetValue(LocationProperty,value); }
		public double ButtonSize { get => (double)GetValue(ButtonSizeProperty); set => SetValue(ButtonSizeProperty,value); }
		public bool IsButtonVisible { get => (bool)GetValue(IsButtonVisibleProperty); set => SetValue(IsButtonVisibleProperty,value); }
		public ImageSource ButtonImageSource { get => (ImageSource)GetValue(ButtonImageSourceProperty); set => SetValue(ButtonImageSourceProperty,value); }
		public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty,value); }
		public Color FrameBackgroundColor { get => (Color)GetValue(FrameBackgroundColorProperty); set => SetValue(FrameBackgroundColorProperty,value); }
		///<summary>The button's color while something is dragged over it.</summary>
		public Color HoverColor { get => (Color)GetValue(HoverColorProperty); set => SetValue(HoverColorProperty,value); }
		/// <summary>
		/// Any ICommand fits here, including the AsyncCommand types, whose ICommand.Execute returns
		/// to the caller before their task has finished.
		/// </summary>
		public ICommand ButtonClickCommand { get => (ICommand)GetValue(ButtonClickCommandProperty); set => SetValue(ButtonClickCommandProperty,value); }
		///<summary>Runs with the dropped object when something is dropped on the button.</summary>
		public IAsyncCommand<object> ObjectDropCommand { get => (IAsyncCommand<object>)GetValue(ObjectDropCommandProperty); set => SetValue(ObjectDropCommandProperty,value); }
	}
}
