/*
 * Floats a round button over content. A single-cell grid stacks the content holder and then the
 * button's frame, so the frame draws on top. The image button inside the frame is bound to this
 * view's own properties (source: this), so setting them on the outer view reaches the button
 * without rebuilding it. PlaceButton sizes the frame and aligns it to a corner. It runs once in
 * the constructor and again when Location or ButtonSize changes.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A round button floating over ViewBehind (the view that the XAML nests in it) in one of its corners (Location); a tap runs ButtonClickCommand.</summary>
	[ContentProperty(nameof(ViewBehind))]
	public class ODFloatingButtonView : ContentViewBase {
		/// <summary>
		/// The nested XAML view lands here and is handed straight to the holder; null empties the
		/// holder.
		/// </summary>
		public static readonly BindableProperty ViewBehindProperty=BindableProperty.Create(nameof(ViewBehind),typeof(View),typeof(ODFloatingButtonView),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODFloatingButtonView)bindable)._viewBehindHolder.Content=(View)newValue);
		public static readonly BindableProperty ButtonClickCommandProperty=BindableProperty.Create(nameof(ButtonClickCommand),typeof(ICommand),typeof(ODFloatingButtonView),null);
		public static readonly BindableProperty ButtonImageSourceProperty=BindableProperty.Create(nameof(ButtonImageSource),typeof(ImageSource),typeof(ODFloatingButtonView),null);
		public static readonly BindableProperty LocationProperty=BindableProperty.Create(nameof(Location),typeof(ButtonLocation),typeof(ODFloatingButtonView),ButtonLocation.BottomRight,
			propertyChanged:(bindable,oldValue,newValue) => ((ODFloatingButtonView)bindable).PlaceButton());
		/// <summary>
		/// With the default of 50, the frame is 50 by 50 with a corner radius of 25, which makes it
		/// a circle.
		/// </summary>
		public static readonly BindableProperty ButtonSizeProperty=BindableProperty.Create(nameof(ButtonSize),typeof(double),typeof(ODFloatingButtonView),50.0,
			propertyChanged:(bindable,oldValue,newValue) => ((ODFloatingButtonView)bindable).PlaceButton());
		/// <summary>
		/// Bound to the frame's IsVisible, so hiding it hides the frame and its shadow along with
		/// the image.
		/// </summary>
		public static readonly BindableProperty IsButtonVisibleProperty=BindableProperty.Create(nameof(IsButtonVisible),typeof(bool),typeof(ODFloatingButtonView),true);
		public static readonly BindableProperty IconColorProperty=BindableProperty.Create(nameof(IconColor),typeof(Color),typeof(ODFloatingButtonView),Color.White);
		public static readonly BindableProperty FrameBackgroundColorProperty=BindableProperty.Create(nameof(FrameBackgroundColor),typeof(Color),typeof(ODFloatingButtonView),Color.FromHex("#0085BA"));

		public View ViewBehind { get => (View)GetValue(ViewBehindProperty); set => SetValue(ViewBehindProperty,value); }
		public ICommand ButtonClickCommand { get => (ICommand)GetValue(ButtonClickCommandProperty); set => SetValue(ButtonClickCommandProperty,value); }
		public ImageSource ButtonImageSource { get => (ImageSource)GetValue(ButtonImageSourceProperty); set => SetValue(ButtonImageSourceProperty,value); }
		public ButtonLocation Location { get => (ButtonLocation)GetValue(LocationProperty); set => SetValue(LocationProperty,value); }
		public double ButtonSize { get => (double)GetValue(ButtonSizeProperty); set => SetValue(ButtonSizeProperty,value); }
		public bool IsButtonVisible { get => (bool)GetValue(IsButtonVisibleProperty); set => SetValue(IsButtonVisibleProperty,value); }
		public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty,value); }
		public Color FrameBackgroundColor { get => (Color)GetValue(FrameBackgroundColorProperty); set => SetValue(FrameBackgroundColorProperty,value); }

		private readonly ContentView _viewBehindHolder=new ContentView();
		private readonly Frame _frameButton;

		public ODFloatingButtonView() {
			// The transparent background lets the frame's colour show through. With the default
			// size of 50, a padding of 10 on each side leaves the image 30 by 30.
			ImageButton imageButton=new ImageButton { BackgroundColor=Color.Transparent,Padding=10 };
			imageButton.SetBinding(ImageButton.SourceProperty,new Binding(nameof(ButtonImageSource),source:this));
			imageButton.SetBinding(ImageButton.CommandProperty,new Binding(nameof(ButtonClickCommand),source:this));
			// The margin lies outside the frame, so it keeps the button 10 away from the content's
			// edges without shrinking it.
			_frameButton=new Frame { Padding=0,Margin=10,HasShadow=true,Content=imageButton };
			_frameButton.SetBinding(VisualElement.BackgroundColorProperty,new Binding(nameof(FrameBackgroundColor),source:this));
			_frameButton.SetBinding(IsVisibleProperty,new Binding(nameof(IsButtonVisible),source:this));
			Grid grid=new Grid();
			grid.Children.Add(_viewBehindHolder);
			// Added second, so it draws above the content.
			grid.Children.Add(_frameButton);
			Content=grid;
			// propertyChanged does not fire for the default Location and ButtonSize, so the first
			// sizing and placement happen here.
			PlaceButton();
		}

		private void PlaceButton() {
			_frameButton.WidthRequest=ButtonSize;
			_frameButton.HeightRequest=ButtonSize;
			// Half the size gives a full circle for any ButtonSize.
			_frameButton.CornerRadius=(float)(ButtonSize/2);
			// Each location is reduced to two flags. TopLeft gives Start and Start; BottomRight
			// gives End and End.
			bool isLeft=(Location==ButtonLocation.TopLeft || Location==ButtonLocation.BottomLeft);
			bool isTop=(Location==ButtonLocation.TopLeft || Location==ButtonLocation.TopRight);
			_frameButton.HorizontalOptions=isLeft ? LayoutOptions.Start : LayoutOptions.End;
			// CenterRight is neither left nor top, so it sits at the right edge and is checked
			// first to centre it vertically instead of dropping it to the bottom.
			_frameButton.VerticalOptions=Location==ButtonLocation.CenterRight ? LayoutOptions.Center : (isTop ? LayoutOptions.Start : LayoutOptions.End);
		}
	}
}
