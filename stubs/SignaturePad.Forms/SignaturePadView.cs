// Stands in for SignaturePad.Forms' SignaturePadView (package not served here): a pad that keeps the strokes of a
// signature. A stroke is the points that one touch passes through; the stand-in device adds them with AddStroke.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SignaturePad.Forms {
	public class SignaturePadView : ContentView {
		public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);
		public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f);
		public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView), null);
		public static readonly BindableProperty PointsProperty = BindableProperty.Create(nameof(Points), typeof(IEnumerable<Point>), typeof(SignaturePadView), new Point[0], propertyChanged: (bindable, oldValue, newValue) => ((SignaturePadView)bindable).OnPointsSet((IEnumerable<Point>)newValue));
		public static readonly BindableProperty StrokesProperty = BindableProperty.Create(nameof(Strokes), typeof(IEnumerable<IEnumerable<Point>>), typeof(SignaturePadView), new Point[0][], propertyChanged: (bindable, oldValue, newValue) => ((SignaturePadView)bindable).OnStrokesSet((IEnumerable<IEnumerable<Point>>)newValue));
		private static readonly BindablePropertyKey IsBlankPropertyKey = BindableProperty.CreateReadOnly(nameof(IsBlank), typeof(bool), typeof(SignaturePadView), true);
		public static readonly BindableProperty IsBlankProperty = IsBlankPropertyKey.BindableProperty;

		///<summary>Raised when a touch lifts and its stroke is kept.</summary>
		public event EventHandler StrokeCompleted;
		///<summary>Raised when Clear removes the strokes.</summary>
		public event EventHandler Cleared;

		private List<Point[]> _listStrokes = new List<Point[]>();
		///<summary>Set while the pad writes its own Points and Strokes, so those writes are not read back as new strokes.</summary>
		private bool _isWriting;

		public Color StrokeColor {
			get { return (Color)GetValue(StrokeColorProperty); }
			set { SetValue(StrokeColorProperty, value); }
		}

		public float StrokeWidth {
			get { return (float)GetValue(StrokeWidthProperty); }
			set { SetValue(StrokeWidthProperty, value); }
		}

		///<summary>The text shown under the signature line.</summary>
		public string CaptionText {
			get { return (string)GetValue(CaptionTextProperty); }
			set { SetValue(CaptionTextProperty, value); }
		}

		///<summary>The points of all strokes, in the order drawn. Setting it makes them one stroke.</summary>
		public IEnumerable<Point> Points {
			get { return (IEnumerable<Point>)GetValue(PointsProperty); }
			set { SetValue(PointsProperty, value); }
		}

		///<summary>The strokes, in the order drawn. Setting it replaces them; empty strokes are left out.</summary>
		public IEnumerable<IEnumerable<Point>> Strokes {
			get { return (IEnumerable<IEnumerable<Point>>)GetValue(StrokesProperty); }
			set { SetValue(StrokesProperty, value); }
		}

		///<summary>True while the pad holds no stroke.</summary>
		public bool IsBlank => (bool)GetValue(IsBlankProperty);

		///<summary>The device's touch: keeps a stroke through the given points and raises StrokeCompleted. A stroke
		///without points is not kept.</summary>
		public void AddStroke(IEnumerable<Point> points) {
			Point[] stroke = points?.ToArray() ?? new Point[0];
			if(stroke.Length == 0) {
				return;
			}
			WriteStrokes(_listStrokes.Concat(new[] { stroke }).ToList());
			StrokeCompleted?.Invoke(this, EventArgs.Empty);
		}

		///<summary>Removes all strokes and raises Cleared.</summary>
		public void Clear() {
			WriteStrokes(new List<Point[]>());
			Cleared?.Invoke(this, EventArgs.Empty);
		}

		private void OnPointsSet(IEnumerable<Point> points) {
			if(_isWriting) {
				return;
			}
			Point[] stroke = points?.ToArray() ?? new Point[0];
			WriteStrokes(stroke.Length == 0 ? new List<Point[]>() : new List<Point[]> { stroke }, PointsProperty);
		}

		private void OnStrokesSet(IEnumerable<IEnumerable<Point>> strokes) {
			if(_isWriting) {
				return;
			}
			WriteStrokes((strokes ?? new Point[0][]).Select(x => x?.ToArray()).Where(x => x != null && x.Length > 0).ToList(), StrokesProperty);
		}

		///<summary>Keeps listStrokes and writes Points, Strokes and IsBlank from them. The property just set by a caller
		///(propertySet) is not written again, so a binding on it stays.</summary>
		private void WriteStrokes(List<Point[]> listStrokes, BindableProperty propertySet = null) {
			_listStrokes = listStrokes;
			_isWriting = true;
			try {
				if(propertySet != PointsProperty) {
					SetValue(PointsProperty, _listStrokes.SelectMany(x => x).ToArray());
				}
				if(propertySet != StrokesProperty) {
					SetValue(StrokesProperty, _listStrokes.Select(x => (IEnumerable<Point>)x.ToArray()).ToArray());
				}
				SetValue(IsBlankPropertyKey, _listStrokes.Count == 0);
			}
			finally {
				_isWriting = false;
			}
		}
	}
}
