/*
 * Code-behind for a tablet layout that pulses a recording indicator, scrolls a tooth carousel to a
 * given item, and re-notifies the page's view model after resizing. The pulse loops until
 * StopRecordingAnimation aborts it under the same handle name.
 */
using Xamarin.Forms;
using PritaVia.Base;
using Xamarin.Forms.Xaml;
using System;
using Xamarin.Essentials;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditTabletView : PritaVia.Base.ContentViewBase
    {
        private Animation _animationToRepeat;
        public PerioExamEditTabletView()
        {
            InitializeComponent();
        }
        public void StartRecordingAnimation()
        {
            _animationToRepeat = new Animation();
            _animationToRepeat.Add(0,0.5,new Animation(async input =>{
                _recordingFrame.Opacity=input;
            },1,0,Easing.CubicInOut));
            _animationToRepeat.Add(0.5,1,new Animation(async input =>{
                _recordingFrame.Opacity=input;
            },0,1,Easing.CubicInOut));
            // The frame fades from 1 to 0 and back over 2000 ms, ticking every 16 ms, and the
            // repeat callback returning true loops it until aborted.
            _animationToRepeat.Commit(_recordingFrame,"_recordingFrame",16,2000,null,(d, f) =>{
                _recordingFrame.Opacity=1;
            },()=>true);
        }
        public void StopRecordingAnimation()
        {
            _recordingFrame?.AbortAnimation(nameof(_recordingFrame));
            // Hides the indicator once the loop stops; nameof gives the same "_recordingFrame"
            // handle used in Commit.
            _recordingFrame.Opacity=0;
        }
        public Action<object> ScrollToTooth
        {
            get
            {
                return (targetItem) =>
                {
                    if(targetItem == null){
                        return;
                    }
                    var i = 0;
                    var found = false;
                    // Items are compared by reference, and an item not in ItemsSource causes no
                    // scroll.
                    foreach(var item in _ToothChartCarousel.ItemsSource){
                        if(item == targetItem){
                            found = true;
                            break;
                        }
                        i++;
                    }
                    if(found){
                        _ToothChartCarousel.ScrollTo(i, position: ScrollToPosition.Center,animate: false);
                    }
                };
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            // After the base layout pass, PerioToothSelector is re-raised so its bindings re-read
            // for the new size. Nothing happens if the BindingContext is not a PerioExamEditVM.
            base.OnSizeAllocated(width, height);
            (_perioExamEditPage.BindingContext as PerioExamEditVM)?.RaisePropertyChanged(nameof(PerioExamEditVM.PerioToothSelector));
        }
    }
}
