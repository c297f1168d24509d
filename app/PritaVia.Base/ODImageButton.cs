/*
 * An image button wrapped in a content view. Each property that the inner ImageButton uses is
 * bound to it with this view as the source. A change to the outer property therefore reaches the
 * button through its binding, and nothing here is handled in code.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A button that shows an image (ButtonImageSource, IconColor) on ButtonBackgroundColor with round corners; a tap runs
	///ButtonClickCommand with CommandParameter.</summary>
	public class ODImageButton : ContentView {
		public static readonly BindableProperty ButtonClickCommandProperty=BindableProperty.Create(nameof(ButtonClickCommand),typeof(ICommand),typeof(ODImageButton),null);
		/// <summary>
		/// Passed on through the binding to ImageButton.CommandParameter, which hands it to the
		/// command's CanExecute and Execute when the button is tapped.
		/// </summary>
		public static readonly BindableProperty CommandParameterProperty=BindableProperty.Create(nameof(CommandParameter),typeof(object),typeof(ODImageButton),null);
		public static readonly BindableProperty ButtonImageSourceProperty=BindableProperty.Create(nameof(ButtonImageSource),typeof(ImageSource),typeof(ODImageButton),null);
		public static readonly BindableProperty IconColorProperty=BindableProperty.Create(nameof(IconColor),typeof(Color),typeof(ODImageButton),Color.Default);
		/// <summary>
		/// Transparent by default, so only the image shows until a colour is given.
		/// </summary>
		public static readonly BindableProperty ButtonBackgroundColorProperty=BindableProperty.Create(nameof(ButtonBackgroundColor),typeof(Color),typeof(ODImageButton),Color.Transparent);
		/// <summary>
		/// An int, with 0 giving square corners.
		/// </summary>
		public static readonly BindableProperty ButtonCornerRadiusProperty=BindableProperty.Create(nameof(ButtonCornerRadius),typeof(int),typeof(ODImageButton),0);
		/// <summary>
		/// -1 is the Xamarin.Forms "not requested" size, so by default the image button sizes
		/// itself; the same holds for the height.
		/// </summary>
		public static readonly BindableProperty ImageWidthRequestProperty=BindableProperty.Create(nameof(ImageWidthRequest),typeof(double),typeof(ODImageButton),-1.0);
		public static readonly BindableProperty ImageHeightRequestProperty=BindableProperty.Create(nameof(ImageHeightRequest),typeof(double),typeof(ODImageButton),-1.0);

		public ICommand ButtonClickCommand { get => (ICommand)GetValue(ButtonClickCommandProperty); set => SetValue(ButtonClickCommandProperty,value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty,value); }
		public ImageSource ButtonImageSource { get => (ImageSource)GetValue(ButtonImageSourceProperty); set => SetValue(ButtonImageSourceProperty,value); }
		///<summary>The colour the image is drawn in.</summary>
		public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty,value); }
		public Color ButtonBackgroundColor { get => (Color)GetValue(ButtonBackgroundColorProperty); set => SetValue(ButtonBackgroundColorProperty,value); }
		public int ButtonCornerRadius { get => (int)GetValue(ButtonCornerRadiusProperty); set => SetValue(ButtonCornerRadiusProperty,value); }
		public double ImageWidthRequest { get => (double)GetValue(ImageWidthRequestProperty); set => SetValue(ImageWidthRequestProperty,value); }
		public double ImageHeightRequest { get => (double)GetValue(ImageHeightRequestProperty); set => SetValue(ImageHeightRequestProperty,value); }

		public ODImageButton() {
			ImageButton imageButton=new ImageButton();
			imageButton.SetBinding(ImageButton.SourceProperty,new Binding(nameof(ButtonImageSource),source:this));
			imageButton.SetBinding(ImageButton.CommandProperty,new Binding(nameof(ButtonClickCommand),source:this));
			imageButton.SetBinding(ImageButton.CommandParameterProperty,new Binding(nameof(CommandParameter),source:this));
			// Set on the inner button rather than on this view, so the background and
			// ButtonCornerRadius apply to the same element.
			imageButton.SetBinding(BackgroundColorProperty,new Binding(nameof(ButtonBackgroundColor),source:this));
			imageButton.SetBinding(ImageButton.CornerRadiusProperty,new Binding(nameof(ButtonCornerRadius),source:this));
			// These size the image button itself, not the outer view, which then wraps around it.
			imageButton.SetBinding(WidthRequestProperty,new Binding(nameof(ImageWidthRequest),source:this));
			imageButton.SetBinding(HeightRequestProperty,new Binding(nameof(ImageHeightRequest),source:this));
			Content=imageButton;
		}
	}
}
