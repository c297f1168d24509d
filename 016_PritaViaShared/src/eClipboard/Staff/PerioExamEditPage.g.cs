using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PerioExamEditPage : PritaVia.Base.PageBase {

        public int PeekSize { get { return (int)GetValue(PeekSizeProperty); } set { SetValue(PeekSizeProperty, value); } }
        BindableProperty PeekSizeProperty = BindableProperty.Create(nameof(PeekSize), typeof(int), typeof(PerioExamEditPage), 60, BindingMode.OneWay);
        private global::Xamarin.Forms.Animation _animationToRepeat;


        public PerioExamEditPage(RenneRen.PatientX patient, RenneRen.PerioExamX exam, List<RenneRen.PerioMeasureX> listMeasurements)
        {
            InitializeComponent();

            var vm = new PerioExamEditVM(patient, exam, listMeasurements, this.ScrollToTooth);
            vm.AnimateRecordingStart = StartRecordingAnimation;
            vm.AnimateRecordingStop = StopRecordingAnimation;
            this.BindingContext = vm;

            _odFlipView.OnFlip = (IsInverted) =>
            {
                PeekSize = (int)Math.Floor(Width / 4);
            };
        }

        public void StartRecordingAnimation()
        {
            _animationToRepeat = new Animation();
            _animationToRepeat.Add(
                0, 0.5,
                new Animation(
                    async (input) => _recordingFrame.Opacity = input,
                    1, 0,
                    Easing.CubicInOut
                )
            );
            _animationToRepeat.Add(
                0.5, 1,
                new Animation(
                    async (input) => _recordingFrame.Opacity = input,
                    0, 1,
                    Easing.CubicInOut
                )
            );

            _animationToRepeat.Commit(
                this._recordingFrame,
                nameof(_recordingFrame), 16, 2000,
                finished: (d, f) => _recordingFrame.Opacity = 1, repeat: () => true);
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
                return new Action<object>((object targetItem) =>
                {
                    if (targetItem == null)
                        return;

                    int counter = 0;
                    bool isFound = false;
                    foreach (var item in _ToothChartCarousel.ItemsSource)
                    {
                        if (item == targetItem)
                        {
                            isFound = true;
                            break;
                        }
                        counter += 1;
                    }

                    if (isFound)
                        _ToothChartCarousel.ScrollTo(counter, position: ScrollToPosition.Center, animate: true);
                });
            }
        }
    }
}
