using System;
using System.IO;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Collections.Generic;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FileViewerView : ContentViewBase
	{
		//The bitmap image drawn on the canvas.
		private SKBitmap _skBitmap;

		/// tracks multi-touch events.
		private Dictionary<long, SKPoint> _touchDictionary = new Dictionary<long, SKPoint>();
		/// Transformation matrix
		private SKMatrix _skMatrix = SKMatrix.CreateIdentity();

		public FileViewerView()
		{
			InitializeComponent();
		}

		public void LoadBitmap()
		{
			FileViewerVM fileViewerVM = (FileViewerVM)BindingContext;
			// Returns without touching the current bitmap when no path is bound, so the previous
			// image stays in memory.
			if(fileViewerVM.LocalFilePath.IsNullOrEmpty())
			{
				return;
			}
			// Copy the stream into memory, we need to dispose the stream in case this method is being called often from UI.
			try{
				// The file is read fully into memory and the file stream is disposed before
				// decoding, so no handle stays open when this is called often from the UI.
				using var bmpStream = File.OpenRead(fileViewerVM.LocalFilePath);

				//MemoryStream is required for bmp file type
				using var ms = new MemoryStream();

				if (bmpStream != null)
				{
					bmpStream.CopyTo(ms);
					ms.Seek(0, SeekOrigin.Begin);
					if(Path.GetExtension(fileViewerVM.LocalFilePath).ToLower() == ".bmp")
					{
						// Bitmap files are decoded from the path; every other format is decoded
						// from the in-memory copy.
						_skBitmap = SKBitmap.Decode(fileViewerVM.LocalFilePath);
					}
					else
					{
						_skBitmap = SKBitmap.Decode(ms);
					}
				}
			}
			catch(Exception)
			{
				// An unreadable or missing file leaves the previous bitmap and matrix unchanged
				// and does not redraw.
				return;
			}
			// A new image starts with no pan or zoom, since the old matrix was built for the
			// previous bitmap's size.
			_skMatrix = SKMatrix.CreateIdentity();
			skiaCanvasView.InvalidateSurface();
		}

		//Handler for the PaintSurface event of the skiaCanvasView
		/// <summary>
		/// Checks size of the imageToLoad vs the skiaCanvasView and shrinks it to fit the skiaCanvasView when it is larger.
		/// </summary>
		void skiaCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
		{
			//takes instance of the skiaCanvasView surface (what can be drawn)
			SKSurface surface = e.Surface;
			//the canvas to draw on
			SKCanvas canvas = surface.Canvas;

			// A null bitmap throws here and the paint is skipped, so nothing is drawn until a
			// bitmap has been loaded.
			try{
				//get the pixel width, height of the skiaCanvasView
				//width of parent / width of element
				double widthRatio = (double)skiaCanvasView.CanvasSize.Width / _skBitmap.Width;
				//height of parent / height of element
				double heightRatio = (double)skiaCanvasView.CanvasSize.Height / _skBitmap.Height;
				//determine size of element inside parent
				double ratio = widthRatio < heightRatio ? widthRatio : heightRatio;
				//only shrink the image, never grow it larger than the skiaCanvasView size
				if (ratio < 1)
				{
					//create new SKBitmap size of the new image
					SKImageInfo imageInfo = new SKImageInfo((int)(ratio * _skBitmap.Width), (int)(ratio * _skBitmap.Height));
					//resize the image
					_skBitmap = _skBitmap.Resize(imageInfo, SKFilterQuality.High);
				}
				//end resize of image
			}
			catch(NullReferenceException)
			{
				// The resize replaces the bitmap itself, so later paints find it already fitting
				// and leave it alone. For example, a 2000x1000 image on an 800x800 canvas gives
				// ratios 0.4 and 0.8, so it becomes 800x400.
				return;
			}
			//clears the canvas
			canvas.Clear();

			//set the matrix on the skiaCanvasView
			canvas.SetMatrix(_skMatrix);
			//Draw the image
			//create the top left point that centers the bitmap on the canvas
			//x = (width of canvas - width of bitmap)/2, y = (height of canvas - height of bitmap)/2
			try{
				// Centring uses the bitmap's own size, which is why the Pressed hit test rebuilds
				// the same rectangle.
				SKPoint position = new SKPoint((skiaCanvasView.CanvasSize.Width - _skBitmap.Width) / 2, (skiaCanvasView.CanvasSize.Height - _skBitmap.Height)/2);
				canvas.DrawBitmap(_skBitmap, position);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Handles a touch enter, move, relase event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void TouchEffect_TouchAction(object sender, TouchActionEventArgs args)
		{
			//if the loaded image is a document do nothing
			if(((FileViewerVM)BindingContext).IsDocument)
			{
				// The web view handles its own gestures, so touches are ignored while a PDF is
				// shown.
				return;
			}
			//if the skiaView is not ready do nothing
			if(_skBitmap == null)
			{
				return;
			}
			// The location is in view units and the canvas is in pixels, so it is scaled by
			// CanvasSize over the view size. For example, a touch at 100 on a 400-unit view with a
			// 1200-pixel canvas maps to 300.
			Point location = args.Location;
			//get our touch point on our skiaView
			SKPoint touchPoint = new SKPoint((float)(skiaCanvasView.CanvasSize.Width * location.X / skiaCanvasView.Width),
									  (float)(skiaCanvasView.CanvasSize.Height * location.Y / skiaCanvasView.Height));

			//different callbacks for different situations
			switch (args.TouchActionType)
			{
				//when we first put our touch on the screen
				case TouchActionType.Pressed:
					//create instance of boundaries of our fully resized image
					SKRect bitmapRect = new SKRect((float)(skiaCanvasView.CanvasSize.Width-_skBitmap.Width)/2f, (float)(skiaCanvasView.CanvasSize.Height - _skBitmap.Height) / 2f,
											(float)(skiaCanvasView.CanvasSize.Width + _skBitmap.Width) / 2f, (float)(skiaCanvasView.CanvasSize.Height + _skBitmap.Height) / 2f);
					//maps the rectangle through our matrix to get our onscreen boundaries.
					bitmapRect = _skMatrix.MapRect(bitmapRect);

					//If the new boundaries contain our touch point, and our dictionary doesn't contain the id
					if (bitmapRect.Contains(touchPoint) && !_touchDictionary.ContainsKey(args.Id))
					{
						// Only touches that start on the drawn image are tracked; a touch starting
						// in the margin never pans or zooms.
						_touchDictionary.Add(args.Id, touchPoint);
					}
					//either way, end the case
					return;
				//move the finger
				case TouchActionType.Moved:
					//if id isn't in the dictionary, end case
					if (!_touchDictionary.ContainsKey(args.Id))
					{
						return;
					}
					//if we only touched a single finger
					if (_touchDictionary.Count == 1)
					{
						//update the translation by checking for the difference in position from last call
						SKPoint lastPoint = _touchDictionary[args.Id];
						// The offset is added straight to the translation, so panning does not
						// depend on the current scale.
						_skMatrix.TransX += touchPoint.X - lastPoint.X;
						_skMatrix.TransY += touchPoint.Y - lastPoint.Y;
						//refresh the canvas
						skiaCanvasView.InvalidateSurface();
					}
					//If we touched 2 fingers do our matrix calculations
					else if (_touchDictionary.Count >= 2)
					{
						//Put our keys in a long array
						long[] keys = new long[_touchDictionary.Count];
						// With three or more fingers only the first two keys are used as a pivot;
						// any other moving finger scales about the first finger.
						_touchDictionary.Keys.CopyTo(keys, 0);

						//gets our fixed point of scaling
						//if keys[0] is our new key then
						//our fixed point will be 1
						//else our fixed point will be 0
						int pivotIndex = keys[0] == args.Id ? 1 : 0;

						//Resources on Math
						//https://en.wikipedia.org/wiki/Rotation_matrix
						//https://en.wikibooks.org/wiki/LaTeX/Advanced_Mathematics
						//Transformation Matrix of Translation, Scale, Rotation Components
						//https://en.wikipedia.org/wiki/Transformation_matrix#/media/File:2D_affine_transformation_matrix.svg
						//Resource on SkiaSharp Transformation Matrix Math
						//https://docs.microsoft.com/en-gb/dotnet/api/skiasharp.skmatrix?view=xamarinforms-skiasharp-1.60.3#remarks
						//Okay, so breaking it down, matricies store values in a 1-D array of size 9 (representing a 3x3)
						//SKMatrix.Values
						//Ranges from 0 to 8 starting at the innermost parameter of the array and ending from top to bottom
						//index[ScaleXIndex, SkewXIndex, TransXIndex, SkewYIndex, ScaleYIndex, TransYIndex, Pers0Index, Pers1Index, Pers2Index]

						//First we'll grab the fixed point.
						SKPoint pivotPoint = _touchDictionary[keys[pivotIndex]];

						//Pythagorean theorem, triangle of side x = _touchDictionary[keys[pivotIndex]],
						//side y = _touchDictionary[args.Id] - _touchDictionary[keys[pivotIndex]]
						//side hyp = "hypotenuse", the diagonal line between our two lightsabers

						//Step 1:  acquire the key values
						//previous point
						SKPoint previousPoint = _touchDictionary[args.Id];
						//current point
						SKPoint currentPoint = touchPoint;

						//get our vectors for the touches
						//vector representation of side x
						SKPoint previousVector = previousPoint - pivotPoint;
						//vector representation of side hyp
						SKPoint currentVector = currentPoint - pivotPoint;

						//divide our distances to find the ratio that has changed to find out scale ratio
						//(distancebetween2Points(P0, P1) in skiasharp)
						float scale = Magnitude(currentVector)/Magnitude(previousVector);

						//sanity check values to avoid NaN and Infinity
						if(!float.IsNaN(scale) && !float.IsInfinity(scale))
						{
							//math to get scale from matrix using an aspect value
							SKMatrix scaleMatrix = SKMatrix.CreateScale(scale, scale, pivotPoint.X, pivotPoint.Y);
							//concat matrix post multiply due to swiping cartesian and then shifting coordinate plane after a change in finger position
							SKMatrix resultMatrix = _skMatrix.PostConcat(scaleMatrix);
							// The zoom is limited to between 0.25x and 4x of the original size. A
							// step that would go past either limit is dropped, although the point
							// is still stored below.
							if (resultMatrix.ScaleX > 4.0f || resultMatrix.ScaleX < 0.25)
							{
								return;
							}
							//mutate matrix
							_skMatrix = _skMatrix.PostConcat(scaleMatrix);
							//refresh the canvas
							skiaCanvasView.InvalidateSurface();
						}
					}
					//don't break update the point we switch off of regardless up update point
					_touchDictionary[args.Id] = touchPoint;
					// The stored point is updated even when the step was dropped, so the next move
					// measures from where the finger is now.
					return;
				//When we take our finger off the screen
				case TouchActionType.Released:
				case TouchActionType.Exited:
					// Exited is treated like a release, so a finger leaving the view stops panning
					// instead of staying stuck in the dictionary.
					if (_touchDictionary.ContainsKey(args.Id))
					{
						_touchDictionary.Remove(args.Id);
					}
					return;
				//otherwise just end case
				default:
					return;
			}
		}

		private float Magnitude(SKPoint point)
		{
			// This is the length of the vector. A zero length in the divisor gives Infinity or
			// NaN, which the scale check above filters out.
			return (float)Math.Sqrt(Math.Pow(point.X, 2) + Math.Pow(point.Y, 2));
		}
	}
}
