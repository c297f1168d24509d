/*
 * Shows a read-only overview of one perio exam: the constructor builds a PerioExamOverviewVM from
 * the patient, exam and measurements and sets the frame sizes before the page appears. Each time
 * the page appears, the count view is measured and moved up by its own height. ToggledCountView
 * then slides it down into place or back up, using that stored height and a flag for the current
 * direction.
 */
namespace PritaVia.Shared.eClipboard.Staff {
    using System;
    using System.Collections.Generic;
    using RenneRen;
    using PritaVia.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamOverviewPage : PageBase {
        #region Properties
        public float FrameWidth {
            get { return (float)GetValue(FrameWidthProperty); }
            set { SetValue(FrameWidthProperty, value); }
        }

        public float FrameHeight {
            get { return (float)GetValue(FrameHeightProperty); }
            set { SetValue(FrameHeightProperty, value); }
        }
        #endregion Properties

        #region Fields
        /// <summary>
        /// Both slide directions share this key, so one abort stops whichever animation is running.
        /// </summary>
        private readonly string _animationKey = "CountViewAnimationKey";
        private bool _isCountViewAppearing = false;
        private double _countViewHeight = 0;
        #endregion Fields

        #region Lifecycle
        public PerioExamOverviewPage(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasurements) {
            InitializeComponent();
            BindingContext = new PerioExamOverviewVM(patient, exam, listMeasurements);
            SetFrameDimensions("9+");
        }
        #endregion Lifecycle

        #region Overrides
        protected override void OnAppearing() {
            base.OnAppearing();

            // Measured against a 1000 by 1000 constraint, margins included, then moved up by that
            // height so it starts above its resting place.
            _countViewHeight = _countView.Measure(1000, 1000, MeasureFlags.IncludeMargins).Request.Height;
            _countView.TranslationY = -_countViewHeight;
        }
        #endregion Overrides

        #region Methods
        private void SetFrameDimensions(string text) {
            // Sized to fit the text "9+" at the medium label size plus 2 units. Math.Max keeps
            // each dimension at least as large as the PerioToothTopReadOnly default.
            float width = Injection.Resolve<IStringMeasure>().GetStringWidth(text, (float)Device.GetNamedSize(NamedSize.Medium, typeof(Label))) + 2;
            float height = Injection.Resolve<IStringMeasure>().GetStringHeight(text, (float)Device.GetNamedSize(NamedSize.Medium, typeof(Label))) + 2;
            FrameWidth = Math.Max(width, (float)PerioToothTopReadOnly.FrameWidthProperty.DefaultValue);
            FrameHeight = Math.Max(height, (float)PerioToothTopReadOnly.FrameHeightProperty.DefaultValue);
        }
        #endregion Methods

        #region Event Handlers
        private void ToggledCountView(object sender, EventArgs e) {
            // Starting each slide from the current TranslationY lets a toggle in mid-slide reverse
            // from where the view is, without a jump.
            _countView.AbortAnimation(_animationKey);
            if(_isCountViewAppearing) {
                _isCountViewAppearing = false;

                double count = _countView.TranslationY;
                // The view is hidden only in the finish callback, so it stays visible while it
                // slides up over 250 ms in 16 ms steps.
                _countView.Animate(_animationKey, new Animation(i => _countView.TranslationY = i, count, -_countViewHeight, Easing.Linear), 16, 250, null, new Action<double, bool>((d, b) => {
                    _countView.IsVisible = false;
                }));
            } else {
                _isCountViewAppearing = true;

                double count = _countView.TranslationY;
                // The view is made visible before it slides down, so the movement can be seen.
                _countView.IsVisible = true;
                _countView.Animate(_animationKey, new Animation(i => _countView.TranslationY = i, count, 0, Easing.Linear), 16, 250);
            }
        }
        #endregion Event Handlers
    }
}
