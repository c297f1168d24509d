/*
 * Code-behind for a tablet XAML view that pulses a recording frame's opacity in a repeating
 * two-second fade-out and fade-in loop, stops it by aborting and hiding the frame, and exposes a
 * delegate that scrolls a tooth carousel to a chosen item. Start and stop share the animation
 * name, so stop cancels only what start committed.
 */
using System;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PerioExamEditTabletView
	{
		Animation _animationToRepeat;

		public PerioExamEditTabletView ()
		{
			InitializeComponent ();
		}

        public void StartRecordingAnimation()
        {
            _animationToRepeat = new Animation();
            // The first half takes opacity from 1 to 0 and the second half from 0 back to 1, so
            // one 2000 ms cycle goes 1, 0, 1.
            _animationToRepeat.Add(0, 0.5, new Animation(async input =>
            {
                _recordingFrame.Opacity = input;
            }, 1, 0, Easing.CubicInOut));
            _animationToRepeat.Add(0.5, 1, new Animation(async input =>
            {
                _recordingFrame.Opacity = input;
            }, 0, 1, Easing.CubicInOut));

            // Returning true from repeat restarts the cycle until it is aborted.
            _animationToRepeat.Commit(_recordingFrame, nameof(_recordingFrame), length: 2000, repeat: () =>
            {
                return true;
            }, finished: (d, f) =>
            {
                // After an abort this resets opacity to 1, which is why StopRecordingAnimation
                // sets 0 after the abort.
                _recordingFrame.Opacity = 1;
            });
        }

        public void StopRecordingAnimation()
        {
            _recordingFrame?.AbortAnimation(nameof(_recordingFrame));
            _recordingFrame.Opacity = 0;
        }

        public Action<object> ScrollToTooth
        {
            get
            {
                return targetItem =>
                {
                    if (targetItem == null) {
                        return;
                    }

                    int index = 0;
                    bool found = false;
                    // The match uses reference equality on object, so a third-item match gives
                    // index 2.
                    foreach(var item in _ToothChartCarousel.ItemsSource)
                    {
                        if (item == targetItem) {
                            found = true;
                            break;
                        }
                        index++;                            
                    }
                    if (found) {
                        // A group index of -1 and false scroll without grouping or animation.
                        _ToothChartCarousel.ScrollTo(index, -1, ScrollToPosition.Center, false);
                    }
                };
            }
        }
	}
}
