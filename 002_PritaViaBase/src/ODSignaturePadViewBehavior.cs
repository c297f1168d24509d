/*
 * Keeps the Points and Strokes of an ODSignaturePadView in two-way sync with two bindable
 * properties. When the pad raises Cleared or StrokeCompleted, its current values are written into
 * the bindable properties. When a binding changes a property, the new value is applied to the pad
 * after a 100 ms timer. A shared _isUpdating flag stops each direction from echoing back into the
 * other.
 */
using SignaturePad.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PritaVia.Base
{
    public class ODSignaturePadViewBehavior : BindableBehavior<ODSignaturePadView>
    {
        #region Points

        public IEnumerable<Point> PointsBehavior
        {
            get => (IEnumerable<Point>)GetValue(PointsBehaviorProperty);
            set => SetValue(PointsBehaviorProperty, value);
        }

        /// <summary>
        /// The binding is TwoWay by default, so strokes drawn on the pad flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty PointsBehaviorProperty =
            BindableProperty.Create(nameof(PointsBehavior), typeof(IEnumerable<Point>), typeof(ODSignaturePadViewBehavior), null, BindingMode.TwoWay, propertyChanged: PointsPropertyChanged);

        #endregion
        #region Strokes
        public IEnumerable<IEnumerable<Point>> StrokesBehavior
        {
            get => (IEnumerable<IEnumerable<Point>>)GetValue(StrokesBehaviorProperty);
            set => SetValue(StrokesBehaviorProperty, value);
        }

        public static readonly BindableProperty StrokesBehaviorProperty =
            BindableProperty.Create(nameof(StrokesBehavior), typeof(IEnumerable<IEnumerable<Point>>), typeof(ODSignaturePadViewBehavior), null, BindingMode.TwoWay, propertyChanged: StrokesPropertyChanged);
        #endregion

        /// <summary>
        /// Shared by both sync directions. While one direction is writing, the other direction's
        /// handler returns at once.
        /// </summary>
        private bool _isUpdating = false;

        #region BindableBehavior
        protected override void OnAttachedTo(ODSignaturePadView visualElement)
        {
            base.OnAttachedTo(visualElement);
            AssociatedObject.Cleared += OnSignatureChanged;
            AssociatedObject.StrokeCompleted += OnSignatureChanged;
        }

        protected override void OnDetachingFrom(ODSignaturePadView view)
        {
            // The handlers are removed before base detach, matching the subscriptions made in
            // OnAttachedTo.
            AssociatedObject.Cleared -= OnSignatureChanged;
            AssociatedObject.StrokeCompleted -= OnSignatureChanged;
            base.OnDetachingFrom(view);
        }

        protected void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            // The flag is set before the timer starts and cleared only inside its callback. Any
            // change arriving in that 100 ms window is dropped. For example, if Points and then
            // Strokes change together, only Points reaches the pad.
            if (_isUpdating)
                return;

            _isUpdating = true;

            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
             {
                 switch (propertyName)
                 {
                     case nameof(PointsBehavior):
                         AssociatedObject.Points = newValue as IEnumerable<Point>;
                         break;
                     case nameof(StrokesBehavior):
                         AssociatedObject.Strokes = newValue as IEnumerable<IEnumerable<Point>>;
                         break;
                 }
                 _isUpdating = false;

                 // Returning false makes the timer fire only once.
                 return false;
             });
        }

        private void OnSignatureChanged(object sender, EventArgs e)
        {
            if (_isUpdating)
                return;

            _isUpdating = true;
            // These setters raise the property-changed callbacks, which return early because the
            // flag is set, so the values are not pushed back into the pad.
            PointsBehavior = AssociatedObject.Points;
            StrokesBehavior = AssociatedObject.Strokes;
            _isUpdating = false;
        }

        /// <summary>
        /// Static callbacks required by BindableProperty.Create. Each one forwards to the instance
        /// along with the name of the property that changed.
        /// </summary>
        private static void PointsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ODSignaturePadViewBehavior)bindable).OnPropertyChanged(nameof(PointsBehavior), oldValue, newValue);
        }
        private static void StrokesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ODSignaturePadViewBehavior)bindable).OnPropertyChanged(nameof(StrokesBehavior), oldValue, newValue);
        }
        #endregion
    }
}
