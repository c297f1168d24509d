/*
 * Shows a local image file on a SkiaSharp canvas and lets the user pan it with one finger and
 * pinch-zoom it with two. LoadBitmap reads the file named by the bound FileViewerVM, resets the
 * transform and asks for a repaint. The paint handler shrinks the bitmap to fit the canvas and
 * draws it centered under the shared pan/zoom matrix. The touch handler tracks finger positions in
 * canvas pixels and updates that matrix.
 */
using PritaVia.Base;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FileViewerView : ContentViewBase {
		/// <summary>
		/// Maps each touch id to its last position in canvas pixels. A touch is added only if it
		/// starts inside the drawn image.
		/// </summary>
		Dictionary<long, SKPoint> _touchDictionary=new Dictionary<long, SKPoint>();
		SKBitmap _skBitmap;
		/// <summary>
		/// Pan/zoom transform applied at paint time. LoadBitmap resets it for each new file.
		/// </summary>
		SKMatrix _skMatrix=SKMatrix.CreateIdentity();

		public FileViewerView() {
			InitializeComponent();
		}

		public void LoadBitmap() {
			FileViewerVM fileViewerVM=(FileViewerVM)BindingContext;
			if(fileViewerVM.LocalFilePath.IsNullOrEmpty()) {
				return;
			}
			try {
				using(FileStream stream=File.OpenRead(fileViewerVM.LocalFilePath)) {
					using(MemoryStream memoryStream=new MemoryStream()) {
						if(stream!=null) {
							stream.CopyTo(memoryStream);
							memoryStream.Seek(0,SeekOrigin.Begin);
							string extension=Path.GetExtension(fileViewerVM.LocalFilePath).ToLower();
							if(extension==".bmp") { //Explicit call for bmp-format
								_skBitmap=SKBitmap.Decode(fileViewerVM.LocalFilePath);
							}
							else {
								_skBitmap=SKBitmap.Decode(memoryStream);
							}
						}
					}
				}
			}
			catch(Exception) {
				// On a read or decode failure the method returns before the matrix is reset or a
				// repaint is requested.
				return;
			}
			_skMatrix=SKMatrix.CreateIdentity();
			skiaCanvasView.InvalidateSurface();
		}

		void skiaCanvasView_PaintSurface(object sender,SKPaintSurfaceEventArgs e) {
			SKSurface surface=e.Surface;
			SKCanvas canvas=surface.Canvas;
			try {
				// Fit scale example: a 1000x800 canvas and a 2000x1000 bitmap give 0.5 and 0.8, so
				// the bitmap is resized to 1000x500. The resized bitmap replaces the field, so
				// later paints compute 1 or more and skip the resize. A null bitmap throws here,
				// and the paint returns without clearing.
				double maxWidthScale=(double)skiaCanvasView.CanvasSize.Width/_skBitmap.Width;
				double maxHeightScale=(double)skiaCanvasView.CanvasSize.Height/_skBitmap.Height;
				double minScale=maxWidthScale<maxHeightScale ? maxWidthScale : maxHeightScale;
				if(minScale<1) {//Down scale only
					SKImageInfo skImageInfoNew=new SKImageInfo((int)(minScale*_skBitmap.Width),(int)(minScale*_skBitmap.Height));
					_skBitmap=_skBitmap.Resize(skImageInfoNew,SKFilterQuality.High);
				}
			}
			catch(NullReferenceException){
				return;
			}
			canvas.Clear();
			canvas.SetMatrix(_skMatrix);
			try {
				// Centers the bitmap in canvas pixels before the matrix applies. The touch hit
				// test uses the same rectangle.
				SKPoint point=new SKPoint((skiaCanvasView.CanvasSize.Width-_skBitmap.Width)/2f,(skiaCanvasView.CanvasSize.Height-_skBitmap.Height)/2f);
				canvas.DrawBitmap(_skBitmap,point,null);
			}
			catch(Exception) {
			}
		}
		
		void TouchEffect_TouchAction(object sender,TouchActionEventArgs args) {
			FileViewerVM fileVM=(FileViewerVM)this.BindingContext;
			if(fileVM.IsDocument || _skBitmap==null) {
				return;
			}
			Point point=args.Location;
			// Converts view units to canvas pixels. For example, with a view width of 400 and a
			// canvas width of 1200, X=100 becomes 300.
			SKPoint skPoint=new SKPoint((float)(skiaCanvasView.CanvasSize.Width*point.X/((View)skiaCanvasView).Width),
				(float)(skiaCanvasView.CanvasSize.Height*point.Y/((View)skiaCanvasView).Height));
			switch(args.TouchActionType) {
				case TouchActionType.Pressed:
					SKRect skRect=new SKRect((skiaCanvasView.CanvasSize.Width-_skBitmap.Width)/2f,(skiaCanvasView.CanvasSize.Height-_skBitmap.Height)/2f,(skiaCanvasView.CanvasSize.Width+_skBitmap.Width)/2f,(skiaCanvasView.CanvasSize.Height+_skBitmap.Height)/2f);
					// Maps the rectangle through the current matrix so the hit test matches what
					// is on screen.
					skRect=_skMatrix.MapRect(skRect);
					if(skRect.Contains(skPoint)) { //Is pointer in fact inside the image
						if(!_touchDictionary.ContainsKey(args.Id)) {
							_touchDictionary.Add(args.Id,skPoint);
						}
					}
					break;
				case TouchActionType.Moved:
					if(_touchDictionary.ContainsKey(args.Id)) {
						if(_touchDictionary.Count==1) {
							SKPoint pointPrev=_touchDictionary[args.Id];
							_skMatrix.TransX+=skPoint.X-pointPrev.X;
							_skMatrix.TransY+=skPoint.Y-pointPrev.Y;
							skiaCanvasView.InvalidateSurface();
						}
						else if(_touchDictionary.Count>=2) {
							long[] keyArray=new long[_touchDictionary.Count];
							_touchDictionary.Keys.CopyTo(keyArray,0);
							// The pivot is the first other tracked touch in key order.
							int pointIndex=(keyArray[0]==args.Id ? 1 : 0);
							SKPoint prevFirstPoint=_touchDictionary[keyArray[pointIndex]];
							SKPoint prevSecondPoint=_touchDictionary[args.Id];
							SKPoint newSecondPoint=skPoint;
							var v1=prevSecondPoint-prevFirstPoint;
							var v2=newSecondPoint-prevFirstPoint;
							// Zoom is the ratio of the moving finger's distance from the pivot, so
							// 100 to 150 gives 1.5. A zero previous distance yields NaN or
							// infinity, which is skipped.
							float zoom=Magnitude(v2)/Magnitude(v1);
							if(!float.IsNaN(zoom) && !float.IsInfinity(zoom)) {
								SKMatrix scaleMatrix=SKMatrix.CreateScale(zoom,zoom,prevFirstPoint.X,prevFirstPoint.Y);
								SKMatrix evalMatrix=_skMatrix.PostConcat(scaleMatrix);
								// Keeps ScaleX between 0.25 and 4. This return also skips storing
								// the new position.
								if(evalMatrix.ScaleX>4f || evalMatrix.ScaleX<0.25) {
									return;
								}
								_skMatrix=_skMatrix.PostConcat(scaleMatrix);
								skiaCanvasView.InvalidateSurface();
							}
						}
						// Stores the position so the next move computes its delta from here.
						_touchDictionary[args.Id]=skPoint;
					}
					break;
				case TouchActionType.Released:
				case TouchActionType.Cancelled:
					if(_touchDictionary.ContainsKey(args.Id)) {
						_touchDictionary.Remove(args.Id);
					}
					break;
			}
		}

		/// <summary>Function helps to calculate the distance between two points</summary>
		float Magnitude(SKPoint point) {
			// Vector length, for example (3,4) gives 5.
			return (float)Math.Sqrt(Math.Pow((float)point.X,2)+Math.Pow((float)point.Y,2));
		}

		
	}
}
