/*
 * Holds the code for the mobile perio exam editing view: a bindable PeekSize that defaults to 60,
 * a repeating fade of the recording frame that StartRecordingAnimation begins and
 * StopRecordingAnimation ends, and an action that centres the tooth chart carousel on a given
 * item.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PerioExamEditMobileView : ContentViewBase {
        public int PeekSize {
            get => (int)GetValue (PeekSizeProperty);
            set => SetValue (PeekSizeProperty, value);
        }

        BindableProperty PeekSizeProperty = BindableProperty.Create (
            nameof (PeekSize), typeof (int), typeof (PerioExamEditMobileView), 60, BindingMode.OneWay);
        Animation _animationToRepeat;
        public PerioExamEditMobileView () {
            InitializeComponent ();
        }
        public void StartRecordingAnimation () {
            _animationToRepeat = new Animation ();
            _animationToRepeat.Add (0, 0.5, new Animation (async input => _recordingFrame.Opacity = input, 1, 0, Easing.CubicInOut));
            _animationToRepeat.Add (0.5, 1, new Animation (async input => _recordingFrame.Opacity = input, 0, 1, Easing.CubicInOut));
            // Fades from 1 to 0 in the first second and back to 1 in the next, ticking every 16
            // ms; the repeat callback returns true, so the fade loops until it is aborted by the
            // same name.
            _animationToRepeat.Commit (_recordingFrame, "_recordingFrame", 16, 2000, null, (d, f) => _recordingFrame.Opacity = 1, () => true);
        }
        public void StopRecordingAnimation () {
            // Opacity is set to 0 after aborting, so the indicator ends hidden and not at the 1
            // the finished callback leaves.
            _recordingFrame?.AbortAnimation ("_recordingFrame");
            _recordingFrame.Opacity = 0;
        }
        public System.Action<object> ScrollToTooth => new System.Action<object> (targetItem => {
            if (targetItem == null)
                return;
            int i = 0;
            bool didFindItem = false;
            // Items are matched by reference with ==, so i ends at the position of the first
            // identical object.
            foreach (var item in _ToothChartCarousel.ItemsSource) {
                if (item == targetItem) {
                    didFindItem = true;
                    break;
                }
                i++;
            }
            if (didFindItem) {
                // A null or unmatched item scrolls nothing; -1 is passed as the group index.
                _ToothChartCarousel.ScrollTo (i,-1,ScrollToPosition.Center, false);
            }
        });
    }
}
