// Stands in for SkiaSharp.Views.Forms (package not served here): SKCanvasView, a view painted by its PaintSurface
// handlers on a SkiaSharp surface of the view's size, and the Forms-to-Skia colour conversion.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms {
	///<summary>The surface to paint and its size and colour format.</summary>
	public class SKPaintSurfaceEventArgs : EventArgs {
		public SKSurface Surface { get; }
		public SKImageInfo Info { get; }

		public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info) {
			Surface = surface;
			Info = info;
		}
	}

	public class SKCanvasView : View {
		public static readonly BindableProperty IgnorePixelScalingProperty = BindableProperty.Create(nameof(IgnorePixelScaling), typeof(bool), typeof(SKCanvasView), false, propertyChanged: (bindable, oldValue, newValue) => ((SKCanvasView)bindable).InvalidateSurface());

		///<summary>Raised to paint the view on a new surface of CanvasSize.</summary>
		public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

		///<summary>When true the canvas is measured in the view's units, not in the screen's pixels.</summary>
		public bool IgnorePixelScaling {
			get { return (bool)GetValue(IgnorePixelScalingProperty); }
			set { SetValue(IgnorePixelScalingProperty, value); }
		}

		///<summary>The size of the last painted surface, in pixels (or view units with IgnorePixelScaling).</summary>
		public SKSize CanvasSize { get; private set; }

		///<summary>Paints the view again: a surface of the view's size is made and handed to the PaintSurface handlers.
		///A view not yet laid out (no width or height) is not painted.</summary>
		public void InvalidateSurface() {
			//The stand-in device has one pixel to a view unit, so IgnorePixelScaling gives the same size.
			int width = (int)Width;
			int height = (int)Height;
			if(width <= 0 || height <= 0) {
				return;
			}
			SKImageInfo info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
			using(SKSurface surface = SKSurface.Create(info)) {
				CanvasSize = new SKSize(width, height);
				PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
				surface.Canvas.Flush();
			}
		}

		///<summary>A view given a new size is painted at that size.</summary>
		protected override void OnSizeAllocated(double width, double height) {
			base.OnSizeAllocated(width, height);
			InvalidateSurface();
		}
	}

	public static class Extensions {
		///<summary>The colour in SkiaSharp's form; Forms' Default colour becomes transparent black.</summary>
		public static SKColor ToSKColor(this Color color) {
			if(color.IsDefault) {
				return SKColor.Empty;
			}
			return new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
		}
	}
}
