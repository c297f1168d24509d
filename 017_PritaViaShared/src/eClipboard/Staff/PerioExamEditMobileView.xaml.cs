using System;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditMobileView : ContentViewBase
    {
         /// <summary>
         /// Animation to turn recording indicator on/off.
         /// </summary>
         private Animation _animationToRepeat;

        public int PeekSize {
            get => (int)GetValue(PeekSizeProperty);
            set => SetValue(PeekSizeProperty, value);
        }

        /// <summary>
        /// The default peek size is 60.
        /// </summary>
        private BindableProperty PeekSizeProperty = BindableProperty.Create("PeekSize", typeof(int), typeof(PerioExamEditMobileView), 60);

        public PerioExamEditMobileView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts continuous loop for text recording animation.
        /// </summary>
        public void StartRecordingAnimation()
        {
            _animationToRepeat = new Animation();
            // The frame fades 1 to 0 in the first half and back to 0 to 1 in the second, so with
            // length 2000 each blink is one second out and one second in.
            _animationToRepeat.Add(0, 0.5, new Animation(async input => _recordingFrame.Opacity = input, 1, 0, Easing.CubicInOut));
            _animationToRepeat.Add(0.5, 1, new Animation(async input => _recordingFrame.Opacity = input, 0, 1, Easing.CubicInOut));

            // Repeat always returns true, so the loop runs until StopRecordingAnimation aborts it
            // by this same handle name; the finished callback restores full opacity.
            _animationToRepeat.Commit(_recordingFrame, "_recordingFrame", length: 2000, repeat: () => true, finished: (d, f) => _recordingFrame.Opacity = 1);
        }

        /// <summary>
        /// Stops text recording animation.
        /// </summary>
        public void StopRecordingAnimation()
        {
            // Opacity is cleared here so the indicator stays hidden after the abort, which would
            // otherwise leave it at 1 through the finished callback.
            _recordingFrame?.AbortAnimation("_recordingFrame");
            _recordingFrame.Opacity = 0;
        }

        /// <summary>
        /// Scrolls the tooth chart to center the given item.
        /// </summary>
        public Action<object> ScrollToTooth => (targetItem) => 
        {
            if (targetItem == null)
                return;
            
            // Find the position of the targeted item just passed.
            int index = 0;
            bool isFound = false;
            // Items are compared by reference, so the target must be the same instance held in the
            // carousel's source, not an equal copy.
            foreach (object item in _ToothChartCarousel.ItemsSource)
            {
                if (item == targetItem)
                {
                    isFound = true;
                    break;
                }
                index++;
            }
            
            // Ensure the passed item is found in the tooth chart's collection - just as a safeguard
            if (isFound)
            {
                // Scrolling without animation jumps straight to the tooth.
                _ToothChartCarousel.ScrollTo(index, position: ScrollToPosition.Center, animate: false);
            }
        };
    }
}
