/*
 * Draws a gauge as two SkiaSharp arcs: a grey background track and, on top of it, a coloured arc
 * whose length is proportional to PercentComplete. Changing any of the three bindable properties
 * invalidates layout and the canvas surface. That invalidation raises PaintSurface, and the
 * handler clears the canvas and redraws both arcs from the current property values.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace PritaVia.Shared.Controls.Graphs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadialGraph : ContentViewBase
    {
        /// <summary>
        /// Skia measures angles in degrees clockwise from the positive x axis, so 115 is just past
        /// straight down. A 310 degree sweep ends at 425, which is 65, leaving a 50 degree gap
        /// centred on the bottom.
        /// </summary>
        private const float _startAngle = 115f;
        private const float _sweepAngle = 310f;

        /// <summary>
        /// Defaults are 0 percent, a 15 pixel stroke and an amber colour; each change handler
        /// forces a repaint.
        /// </summary>
        public static readonly BindableProperty PercentCompleteProperty =
            BindableProperty.Create(nameof(PercentComplete), typeof(float), typeof(RadialGraph), 0f, BindingMode.TwoWay, propertyChanged: OnPercentChanged);

        public static readonly BindableProperty GraphLineThicknessProperty =
            BindableProperty.Create(nameof(GraphLineThickness), typeof(float), typeof(RadialGraph), 15f, BindingMode.TwoWay, propertyChanged: OnLineThicknessChanged);

        public static readonly BindableProperty GraphColorProperty =
            BindableProperty.Create(nameof(GraphColor), typeof(Color), typeof(RadialGraph), Color.FromHex("#ffc957"), BindingMode.TwoWay, propertyChanged: OnColorChanged);

        public float PercentComplete
        {
            get => (float)GetValue(PercentCompleteProperty);
            set => SetValue(PercentCompleteProperty, value);
        }

        private static void OnPercentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadialGraph self = ((RadialGraph) bindable);
            self.InvalidateLayout();
            self._canvas.InvalidateSurface();
        }

        public float GraphLineThickness
        {
            get => (float)GetValue(GraphLineThicknessProperty);
            set => SetValue(GraphLineThicknessProperty, value);
        }

        private static void OnLineThicknessChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadialGraph self = ((RadialGraph) bindable);
            self.GraphLineThickness = (float) newValue;
            self.InvalidateLayout();
            self._canvas.InvalidateSurface();
        }

        public Color GraphColor
        {
            get => (Color)GetValue(GraphColorProperty);
            set => SetValue(GraphColorProperty, value);
        }

        private static void OnColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadialGraph self = ((RadialGraph) bindable);
            self.GraphColor = (Color) newValue;
            self.InvalidateLayout();
            self._canvas.InvalidateSurface();
        }


        public RadialGraph()
        {
            InitializeComponent();
            // Every redraw goes through this handler, so subscribing here is what makes the
            // property-change invalidations take effect.
            _canvas.PaintSurface += OnCanvasViewPaintSurface;
        }
        
        
        private void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            canvas.Clear();

            // The stroke is centred on the path, so insetting 15 pixels per side keeps strokes up
            // to 30 pixels thick inside the canvas; the default 15 needs only 7.5.
            var rect = new SKRect(15, 15, info.Width - 15, info.Height - 15);
            
            float startAngle = _startAngle;

            // finds the sweepAngle based on percentage
            float sweepAngle = CalculateSweepAngleFromPercent();

            //Draw background arc
            SKPaint backgroundArcPaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse("#D6D6D6"),
                StrokeWidth = GraphLineThickness,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round
            };

            using (SKPath backgroundArc = new SKPath())
            {
                // The background always spans the full 310 degrees, whatever the percentage.
                backgroundArc.AddArc(rect, _startAngle, _sweepAngle);

                canvas.DrawPath(backgroundArc, backgroundArcPaint);
            }

            // Draw the percent complete arc
            SKPaint progressArc = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = GraphColor.ToSKColor(),
                StrokeWidth = GraphLineThickness,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round
            };

            using (SKPath progressArcPath = new SKPath())
            {
                // Both arcs share the start angle and rectangle, so progress grows clockwise over
                // the track from the same rounded end.
                progressArcPath.AddArc(rect, startAngle, sweepAngle);
                canvas.DrawPath(progressArcPath, progressArc);
            }
        }
        

        /// <summary>
        /// Clamps PercentComplete to 0–100 and scales the full sweep by it. For example, 50 gives
        /// 310 × 0.5 = 155 degrees, and 150 is clamped to 100 and gives 310. The clamped value is
        /// written back to the property, so an out-of-range value raises OnPercentChanged and flows
        /// back through the two-way binding.
        /// </summary>
        private float CalculateSweepAngleFromPercent()
        {
            PercentComplete = Math.Max(PercentComplete, 0);
            PercentComplete = Math.Min(PercentComplete, 100);
            float percentComplete = (float)(PercentComplete * 0.01);
            return _sweepAngle * percentComplete;
        }
    }
}
