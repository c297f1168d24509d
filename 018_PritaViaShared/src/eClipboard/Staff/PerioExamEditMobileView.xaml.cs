/*
 * Drives a pulsing recording indicator and scrolls a tooth chart carousel to a chosen item. The
 * fade is committed under the frame's name as its handle, and the stop method aborts that same
 * handle, so the two methods must keep using the same name.
 */
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Services;

namespace PritaVia.Shared.eClipboard.Staff 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditMobileView : ContentViewBase {
        public PerioExamEditMobileView() {
            InitializeComponent();
        }

        private Animation _animationToRepeat;

        public void StartRecordingAnimation() {  
            _animationToRepeat = new Animation();

            // One 2000 ms cycle fades opacity from 1 to 0 over its first half, then back to 1 over
            // its second half.
            _animationToRepeat.Add(0, 0.5, new Animation(
                async input => { _recordingFrame.Opacity = input; }, 
                1,
                0,
                Easing.CubicInOut)
            );

            _animationToRepeat.Add(0.5, 1, new Animation(
                async input => { _recordingFrame.Opacity = input; },
                0,
                1,
                Easing.CubicInOut)
            );

            // Ticks every 16 ms for 2000 ms, and repeat returning true loops it until aborted; on
            // finish the opacity goes back to 1.
            _animationToRepeat.Commit(_recordingFrame, nameof(_recordingFrame), 16, 2000, finished:(d, f) => 
                {
                    _recordingFrame.Opacity = 1;
                },
                repeat:() => true);
        }

        public void StopRecordingAnimation() {
            _recordingFrame?.AbortAnimation(nameof(_recordingFrame));
            _recordingFrame.Opacity = 0;
        }

        /// <summary>
        /// Defaults to 60 and binds one-way.
        /// </summary>
        private BindableProperty PeekSizeProperty = BindableProperty.Create(nameof(PeekSize), typeof(int), typeof(PerioExamEditMobileView), 60, BindingMode.OneWay);

        public int PeekSize
        {
            get => (int)GetValue(PeekSizeProperty);
            set => SetValue(PeekSizeProperty, value);
        }

        /// <summary>
        /// Counts items until one equals the target by reference. For example, a target in third
        /// place gives index 2. If no item matches, it doesn't scroll.
        /// </summary>
        public Action<object> ScrollToTooth => 
            targetItem => {
                if (targetItem is null) {
                    return;
                }

                int currentIndex = 0;
                var scrollToIndex = false;                

                foreach (var item in _ToothChartCarousel.ItemsSource) {
                    if (item == targetItem) {
                        scrollToIndex = true;
                        break;
                    }

                    currentIndex++;
                }

                if (scrollToIndex) {
                    // Passes -1 as the group index, centres the item and doesn't animate the
                    // scroll.
                    _ToothChartCarousel.ScrollTo(currentIndex, -1, ScrollToPosition.Center, false);
                }
            };
    }


} 
