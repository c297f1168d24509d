/*
 * Vertical StackLayout whose VSpacing bindable property is copied into Spacing on every change.
 * The constructor copies the 6.0 default in, because the callback doesn't fire for a default.
 */
using Xamarin.Forms;

namespace PritaVia.Base.StaticLayouts {
	///<summary>A vertical stack with VSpacing between its children.</summary>
	public class VSpacedStackLayout : StackLayout {
		public static readonly BindableProperty VSpacingProperty=BindableProperty.Create(nameof(VSpacing),typeof(double),typeof(VSpacedStackLayout),6.0,
			propertyChanged:(bindable,oldValue,newValue) => ((VSpacedStackLayout)bindable).Spacing=(double)newValue);

		public double VSpacing { get => (double)GetValue(VSpacingProperty); set => SetValue(VSpacingProperty,value); }

		public VSpacedStackLayout() {
			Orientation=StackOrientation.Vertical;
			Spacing=VSpacing;
		}
	}
}
