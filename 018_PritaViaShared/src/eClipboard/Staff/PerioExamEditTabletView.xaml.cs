/*
 * Tablet view for editing a periodontal exam. It pulses a recording indicator's opacity on
 * request, exposes an action that centres the tooth carousel on a given item, and on every resize
 * asks the view model to re-raise its tooth-selector property change.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditTabletView : ContentViewBase
    {
        private Animation _animationToRepeat;

        public PerioExamEditTabletView()
        {
            InitializeComponent();
        }

        public void StartRecordingAnimation()
        {
            this._animationToRepeat = new Animation();
            // The first half of each cycle fades the frame from opaque to clear, and the second
            // half fades it back.
            this._animationToRepeat.Add(0.0, 0.5, new Animation((Action<double>)(async input => this._recordingFrame.Opacity = input), 1.0, 0.0, Easing.CubicInOut, (Action)null));
            this._animationToRepeat.Add(0.5, 1.0, new Animation((Action<double>)(async input => this._recordingFrame.Opacity = input), 0.0, 1.0, Easing.CubicInOut, (Action)null));
            // The animation runs for 2000 ms with 16 ms ticks, and its repeat callback always
            // returns true, so it loops until aborted by the same name in StopRecordingAnimation.
            this._animationToRepeat.Commit((IAnimatable)this._recordingFrame, nameof(_recordingFrame), 16U, 2000U, null, (Action<double, bool>)((d, f) => this._recordingFrame.Opacity = 1.0), (Func<bool>)(() => true));
        }

        public void StopRecordingAnimation()
        {
            this._recordingFrame?.AbortAnimation(nameof(_recordingFrame));
            // Opacity is set to 0 after the abort so the indicator ends hidden.
            this._recordingFrame.Opacity = 0.0;
        }
        public Action<object> ScrollToTooth
        {
            get
            {
                return new Action<object>(targetItem =>
                {
                    if (targetItem == null) return;

                    int index = 0;
                    bool found = false;
                    foreach (object item in _ToothChartCarousel.ItemsSource)
                    {
                        // The match is by reference (object ==), so an equal but distinct item is
                        // not found.
                        if (item == targetItem)
                        {
                            found = true;
                            break;
                        }
                        index++;
                    }

                    // If the target is the third item, index is 2. An item that is absent or null
                    // causes no scroll.
                    if (found)
                    {
                        (_ToothChartCarousel as CollectionView).ScrollTo(index, -1, ScrollToPosition.Center, false);
                    }
                });
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            ((PerioExamEditVM)BindingContext)?.RaisePropertyChanged(nameof(PerioToothSelector));
        }
    }
}
