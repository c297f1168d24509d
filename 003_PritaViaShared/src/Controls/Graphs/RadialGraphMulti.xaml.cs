using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls.Graphs {
	///<summary>
	/// This class accepts arguments values as a percentage and creates a radial graph
	///</summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadialGraphMulti:PritaVia.Base.ContentViewBase {
		//configuration members
		private const float _startAngle=115;
		private const float _sweepAngle=310;

		#region Dependency Property Definitions
		public static readonly BindableProperty HeaderTextProperty=BindableProperty.Create(nameof(HeaderText),typeof(string),typeof(RadialGraphMulti),"Test",BindingMode.OneWay,null,OnPercentChanged);
		public string HeaderText { get=>(string)GetValue(HeaderTextProperty); set=>SetValue(HeaderTextProperty,value); }

		public static readonly BindableProperty ListDataObjectsProperty=BindableProperty.Create(nameof(ListDataObjects),typeof(List<RadialGraphDataObject>),typeof(RadialGraphMulti),new List<RadialGraphDataObject>(),BindingMode.TwoWay,null,OnListDataObjectsChanged);
		public List<RadialGraphDataObject> ListDataObjects { get=>(List<RadialGraphDataObject>)GetValue(ListDataObjectsProperty); set=>SetValue(ListDataObjectsProperty,value); }
		static void OnListDataObjectsChanged(BindableObject bindable,object oldValue,object newValue) {
			var control=(RadialGraphMulti)bindable;
			// Redraw and relayout are posted to the main thread because the property can be
			// changed from any thread.
			Device.BeginInvokeOnMainThread(() => {
				control._canvas.InvalidateSurface();
				control.InvalidateLayout();
			});
		}
		/// <summary>
		/// The default of 1 selects the first ring; the value is 1-based.
		/// </summary>
		public static readonly BindableProperty ListDataObjectsIndexProperty=BindableProperty.Create(nameof(ListDataObjectsIndex),typeof(int),typeof(RadialGraphMulti),1,BindingMode.OneWay,null,OnPercentChanged);
		public int ListDataObjectsIndex { get=>(int)GetValue(ListDataObjectsIndexProperty); set=>SetValue(ListDataObjectsIndexProperty,value); }

		static void OnPercentChanged(BindableObject bindable,object oldValue,object newValue) {
			var control=(RadialGraphMulti)bindable;
			Device.BeginInvokeOnMainThread(() => {
				control._canvas.InvalidateSurface();
				control.InvalidateLayout();
			});
		}
		public static readonly BindableProperty GraphLineThicknessProperty=BindableProperty.Create(nameof(GraphLineThickness),typeof(float),typeof(RadialGraphMulti),15f,BindingMode.OneWay,propertyChanged:OnLineThicknessChanged);
		public float GraphLineThickness { get=>(float)GetValue(GraphLineThicknessProperty); set=>SetValue(GraphLineThicknessProperty,value); }

		static void OnLineThicknessChanged(BindableObject bindable,object oldValue,object newValue) {
			var control=(RadialGraphMulti)bindable;
			// Assigning the new value back to the same property repeats a value that has already
			// been stored.
			control.GraphLineThickness=(float)newValue;
			Device.BeginInvokeOnMainThread(() => {
				control._canvas.InvalidateSurface();
				control.InvalidateLayout();
			});
		}
		public static readonly BindableProperty GraphColorProperty=BindableProperty.Create(nameof(GraphColor),typeof(Color),typeof(RadialGraphMulti),Color.FromHex("#ffc957"),BindingMode.OneWay,propertyChanged:OnColorChanged);
		public Color GraphColor { get=>(Color)GetValue(GraphColorProperty); set=>SetValue(GraphColorProperty,value); }

		static void OnColorChanged(BindableObject bindable,object oldValue,object newValue) {
			var control=(RadialGraphMulti)bindable;
			control.GraphColor=(Color)newValue;
			Device.BeginInvokeOnMainThread(() => {
				control._canvas.InvalidateSurface();
				control.InvalidateLayout();
			});
		}
		#endregion Dependency Property Definitions
		#region public interface functions -
		public RadialGraphMulti() {
			InitializeComponent();
			// Drawing happens only through this handler, so each property callback requests a
			// repaint with InvalidateSurface.
			_canvas.PaintSurface+=OnCanvasViewPaintSurface;
		}
		#endregion public interface functions -
		#region private support functions for UI control –
		/// <summary>
		/// This function generates graphics to the canvas view object that resides on the XAML definition for the control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		void OnCanvasViewPaintSurface(object sender,SKPaintSurfaceEventArgs args) {
			var info=args.Info;
			var surface=args.Surface;
			var canvas=surface.Canvas;
			// The canvas is cleared on every paint because all rings and the centre text are
			// redrawn from scratch.
			canvas.Clear();
			int graphoffset=15;//the offset of the top left graph rectangle, and the bottom right graph left point


			//foreach radial graph object drive the visual element on the page
			for(int cnt=1;cnt <=ListDataObjects.Count;cnt++) {
				//isolate the single radial graph object and set the base for it to be rendered
				//onto the canvas
				var _radialGraphData=ListDataObjects[cnt-1];
				// Each ring is inset by another 15 pixels per position, so ring 1 is outermost and
				// later rings nest inside it.
				float graphpadding=cnt*graphoffset;
				var radialgraphrect=new SKRect(graphpadding,graphpadding,info.Width-graphpadding,info.Height-graphpadding);
				SKColor col;//this is the hexidecimal string of the color to be used in the radial graph
				col=SKColor.Parse("#ABABAB");
				var graphStartAngle=_startAngle;
				var graphpercentComplete=CalculateSweepAngleFromPercent(_radialGraphData.PercentComplete);//get the sweep angle from the percent value that has been passed in using the dependency property defined above
				var graphLineThickness=GraphLineThickness;

				// ListDataObjectsIndex is compared with the 1-based loop counter, so 1 selects the
				// first item and 0 or a value past Count selects none.
				if(cnt==ListDataObjectsIndex) {
					// The selected ring is drawn 1.857 times thicker, e.g. the default 15 becomes
					// about 27.9.
					graphLineThickness=GraphLineThickness*1.8571428f;
					col=SKColor.Parse("#D6D6D6");
					// Setting HeaderText here raises OnPercentChanged, which queues another
					// repaint from inside painting.
					HeaderText=_radialGraphData.Heading;
					var textPaint=new SKPaint {
						Color=SKColors.White
					};
					// Text size is scaled so the wider of numerator and denominator fills 90% of
					// the width less 100 pixels; if both strings are empty, maxpaint is zero and
					// the size is not finite.
					float maxpaint=Math.Max(textPaint.MeasureText(_radialGraphData.DenominatorStr),textPaint.MeasureText(_radialGraphData.NumeratorStr));
					textPaint.TextSize=.9f*(info.Width-100)*textPaint.TextSize/maxpaint;
					SKRect textBounds=new SKRect();

					textPaint.MeasureText(_radialGraphData.NumeratorStr,ref textBounds);
					float xText=info.Width/2-textBounds.MidX;
					float yText=info.Height/2-textBounds.MidY;
					// The numerator sits half a text height above centre and the denominator half
					// below, with the dividing line drawn at the exact vertical centre.
					canvas.DrawText(_radialGraphData.NumeratorStr,xText,yText-(textPaint.TextSize/2),textPaint);

					textBounds=new SKRect();
					textPaint.MeasureText(_radialGraphData.DenominatorStr,ref textBounds);
					xText=info.Width/2-textBounds.MidX;
					float lineStart=info.Height/2;
					canvas.DrawText(_radialGraphData.DenominatorStr,xText,yText+textPaint.TextSize/2,textPaint);


					// The line reuses the denominator's x and width, so it spans the denominator
					// and not the numerator.
					canvas.DrawLine(new SKPoint(xText,lineStart),new SKPoint(textBounds.Right+xText,lineStart),textPaint);
				}

				// The track is 5 pixels narrower than the progress arc so the coloured arc covers
				// its edges.
				var grayPaint=new SKPaint {
					Style=SKPaintStyle.Stroke,
					Color=col,
					StrokeWidth=graphLineThickness-5,
					IsAntialias=true,
					StrokeCap=SKStrokeCap.Round
				};
				using(var grayPath=new SKPath()) {
					// The track always spans the full 310 degrees from 115, leaving a 50 degree
					// gap at the bottom.
					grayPath.AddArc(radialgraphrect,_startAngle,_sweepAngle);
					canvas.DrawPath(grayPath,grayPaint);
				}



				//construct the actual percent graph axis for the percent completion
				var orangePaint=new SKPaint {
					Style=SKPaintStyle.Stroke,
					Color=GraphColor.ToSKColor(),
					StrokeWidth=graphLineThickness,
					IsAntialias=true,
					StrokeCap=SKStrokeCap.Round
				};

				using(var PercentPath=new SKPath()) {
					// The progress arc starts at the same angle as the track, so both begin at the
					// same end of the gap.
					PercentPath.AddArc(radialgraphrect,graphStartAngle,graphpercentComplete);
					canvas.DrawPath(PercentPath,orangePaint);
				}
			}
		}
		#endregion private support functions for UI control –
		#region private support functions
		/// <summary>
		/// Maps a percentage to the part of the 310 degree track to fill; the input is clamped to
		/// 0..100 first, e.g. 50 gives 155 degrees and 150 gives the full 310.
		/// </summary>
		float CalculateSweepAngleFromPercent(float percentComplete) {
			percentComplete=Math.Max(percentComplete,0);
			percentComplete=Math.Min(percentComplete,100);


			//perform standard mathematical processing convert the percent value to a fractional number
			float decimalPercent=(float)((double)(percentComplete)*.01);//get the graphed values of the pie chart obeying the rule that we're only dealing with a 310 degree arc
			var tmpSweepAngle=_sweepAngle*decimalPercent;
			return (float)tmpSweepAngle;
		}
		#endregion private support functions

		ICommand _iterateSelected_Command;
		/// <summary>
		/// Command used for user selecting/deselecting a specific chart value.
		/// </summary>
		public ICommand IterateSelected_Command {
			get {
				if(_iterateSelected_Command==null) {
					_iterateSelected_Command=new Command(IterateSelected_);
				}
				return _iterateSelected_Command;
			}
		}
		private void IterateSelected_() {
			// Selection is 1-based and wraps: with 3 items, 1 goes to 2, 2 to 3, 3 to 1. The
			// post-increment result is overwritten by the assignment, so only the modulo
			// expression matters. An empty list keeps 1.
			ListDataObjectsIndex=(ListDataObjectsIndex++ % Math.Max(ListDataObjects.Count,1)) +1;
		}

	}
}
