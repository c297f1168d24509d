/*
 * Shows a read-only overview of a perio exam, sizes the chart frames to fit a label, and slides a
 * count view down from above or back up. OnAppearing measures the count view and parks it just
 * above its layout position. Each toggle stops any running slide and starts a new one from the
 * current offset, so a second tap reverses the motion partway.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamOverviewPage : PageBase
    {
        public float FrameWidth { get => (float)GetValue(FrameWidthProperty); set => SetValue(FrameWidthProperty, value); }
        public float FrameHeight { get => (float)GetValue(FrameHeightProperty); set => SetValue(FrameHeightProperty, value); }

        private readonly string _animationKey = "CountViewAnimationKey";
        private bool _isCountViewAppearing;
        private double _countViewHeight;

        public PerioExamOverviewPage(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasurements)
        {
            InitializeComponent();
            BindingContext = new PerioExamOverviewVM(patient, exam, listMeasurements);

            SetFrameDimensions("9+");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Measuring against a 1000 by 1000 constraint gives the requested height with margins;
            // shifting up by that height hides the view completely. This repeats on every
            // appearance.
            _countViewHeight = _countView.Measure(1000, 1000, MeasureFlags.IncludeMargins).Request.Height;
            _countView.TranslationY = -_countViewHeight;
        }

        private void SetFrameDimensions(string text)
        {
            // Each size is the text measured at the Medium label font plus 2 units of padding.
            // Math.Max keeps the frame no smaller than the read-only tooth defaults: a 14-wide
            // label against a default of 20 gives 20.
            float widthPerioChartLabel = Injection.Resolve<IStringMeasure>()
                                .GetStringWidth(
                                    text,
                                    (float)Device.GetNamedSize(NamedSize.Medium, typeof(Label))) + 2f;
            float heightPerioChartLabel = Injection.Resolve<IStringMeasure>()
                                .GetStringHeight(
                                    text,
                                    (float)Device.GetNamedSize(NamedSize.Medium, typeof(Label))) + 2f;
            FrameWidth = Math.Max(widthPerioChartLabel, (float)PerioToothTopReadOnly.FrameWidthProperty.DefaultValue);
            FrameHeight = Math.Max(heightPerioChartLabel, (float)PerioToothTopReadOnly.FrameHeightProperty.DefaultValue);
        }

        private void ToggledCountView(object sender, EventArgs e)
        {
            // Stopping the running slide first keeps two animations from writing TranslationY at
            // once.
            _countView.AbortAnimation(_animationKey);

            if (!_isCountViewAppearing)
            {
                _isCountViewAppearing = true;
                double startTranslationY = _countView.TranslationY;
                // The view is shown after the abort above, so a collapse cut short cannot leave it
                // hidden.
                _countView.IsVisible = true;
                _countView.Animate(_animationKey, new Animation((translationY) => _countView.TranslationY = translationY, startTranslationY, 0, Easing.Linear), 16, 250, null, null, null);
                return;
            }

            _isCountViewAppearing = false;
            double endTranslationY = _countView.TranslationY;
            _countView.Animate(
                _animationKey,
                new Animation(
                    (translationY) => _countView.TranslationY = translationY,
                    endTranslationY,
                    -_countViewHeight,
                    Easing.Linear),
                16,
                250,
                null,
                (d, b) => _countView.IsVisible = false,
                null);
        }
    }
}
