/*
 * Extends the Forms Button with bindable properties whose change callbacks copy each new value
 * onto the base Button's own properties: ButtonColor goes to BackgroundColor, IconSource to
 * ImageSource, and IconLayout to ContentLayout through SetLayout.
 */
using Xamarin.Forms;

namespace PritaVia.Base.Controls {
	///<summary>The app's button: ButtonColor behind its text, and an icon (IconSource) beside it when IconLayout is Horizontal, above it otherwise.</summary>
	public class ODButton : Button {
		/// <summary>
		/// The callback runs only when the value really changes, so a button left at Color.Default
		/// keeps the Button's own BackgroundColor.
		/// </summary>
		public static readonly BindableProperty ButtonColorProperty=BindableProperty.Create(nameof(ButtonColor),typeof(Color),typeof(ODButton),Color.Default,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButton)bindable).BackgroundColor=(Color)newValue);
		public static readonly BindableProperty IconSourceProperty=BindableProperty.Create(nameof(IconSource),typeof(ImageSource),typeof(ODButton),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButton)bindable).ImageSource=(ImageSource)newValue);
		/// <summary>
		/// The default, Vertical, puts the icon above the text; any later change of IconLayout
		/// rebuilds ContentLayout through SetLayout.
		/// </summary>
		public static readonly BindableProperty IconLayoutProperty=BindableProperty.Create(nameof(IconLayout),typeof(StackOrientation),typeof(ODButton),StackOrientation.Vertical,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButton)bindable).SetLayout());
		public static readonly BindableProperty IconColorProperty=BindableProperty.Create(nameof(IconColor),typeof(Color),typeof(ODButton),Color.Default);
		public static readonly BindableProperty HasShadowProperty=BindableProperty.Create(nameof(HasShadow),typeof(bool),typeof(ODButton),false);

		public Color ButtonColor { get => (Color)GetValue(ButtonColorProperty); set => SetValue(ButtonColorProperty,value); }
		public ImageSource IconSource { get => (ImageSource)GetValue(IconSourceProperty); set => SetValue(IconSourceProperty,value); }
		public StackOrientation IconLayout { get => (StackOrientation)GetValue(IconLayoutProperty); set => SetValue(IconLayoutProperty,value); }
		public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty,value); }
		public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty,value); }

		public ODButton() {
			// Change callbacks don't fire for a property's default value, so the constructor
			// applies the layout itself: a button whose IconLayout is never set still gets the
			// image on top with a spacing of 5.
			SetLayout();
		}

		private void SetLayout() {
			// Only Horizontal maps to the image left of the text; every other orientation puts it
			// on top; 5 is the gap between image and text.
			ContentLayout=new ButtonContentLayout(IconLayout==StackOrientation.Horizontal ? ButtonContentLayout.ImagePosition.Left : ButtonContentLayout.ImagePosition.Top,5);
		}
	}
}
