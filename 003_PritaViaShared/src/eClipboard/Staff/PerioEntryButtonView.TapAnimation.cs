/*
 * Registers the bindable properties that let a bound view model supply commands, indicator colors
 * and mode flags to this button-entry view, then loads the view's layout. The static constructor
 * creates every property descriptor once for the type. A tap helper animates a frame's background
 * between white and light gray.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {

    public partial class PerioEntryButtonView:PritaVia.Base.ContentViewBase {

        /// <summary>
        /// Runs once, before any instance exists, so each property descriptor is ready before XAML
        /// binds to it. The string names must match the properties that bindings target.
        /// </summary>
        static PerioEntryButtonView () {
            NumberPressedCommandProperty = BindableProperty.Create ("NumberPressedCommand", typeof (ICommand), typeof (PerioEntryButtonView), default(ICommand), BindingMode.TwoWay);
            BleedingFlagCommandProperty = BindableProperty.Create ("BleedingFlagCommand", typeof (ICommand), typeof (PerioEntryButtonView), default(ICommand), BindingMode.TwoWay);
            BackspaceCommandProperty = BindableProperty.Create ("BackspaceCommand", typeof (ICommand), typeof (PerioEntryButtonView), default(ICommand), BindingMode.TwoWay);
            // All four colors start red until a binding supplies another value.
            PlaqueColorProperty = BindableProperty.Create ("PlaqueColor", typeof (Color), typeof (PerioEntryButtonView), Color.Red, BindingMode.TwoWay);
            CalculusColorProperty = BindableProperty.Create ("CalculusColor", typeof (Color), typeof (PerioEntryButtonView), Color.Red, BindingMode.TwoWay);
            BleedingColorProperty = BindableProperty.Create ("BleedingColor", typeof (Color), typeof (PerioEntryButtonView), Color.Red, BindingMode.TwoWay);
            SuppurationColorProperty = BindableProperty.Create ("SuppurationColor", typeof (Color), typeof (PerioEntryButtonView), Color.Red, BindingMode.TwoWay);
            IsShowingOverTenProperty = BindableProperty.Create ("IsShowingOverTen", typeof (bool), typeof (PerioEntryButtonView), false, BindingMode.TwoWay);
            // These three flags are OneWay, so values flow only from the binding source into the
            // view, while the other properties here are TwoWay.
            IsEnteringTripletsProperty = BindableProperty.Create ("IsEnteringTriplets", typeof (bool), typeof (PerioEntryButtonView), false, BindingMode.OneWay);
            IsGingMargPositiveProperty = BindableProperty.Create ("IsGingMargPositive", typeof (bool), typeof (PerioEntryButtonView), false, BindingMode.OneWay);
            IsSkippedProperty = BindableProperty.Create ("IsSkipped", typeof (bool), typeof (PerioEntryButtonView), false, BindingMode.OneWay);
            IsSkippedToggledCommandProperty = BindableProperty.Create ("IsSkippedToggledCommand", typeof (ICommand), typeof (PerioEntryButtonView), default(ICommand), BindingMode.TwoWay);
            ViewAllCommandProperty = BindableProperty.Create ("ViewAllCommand", typeof (ICommand), typeof (PerioEntryButtonView), default(ICommand), BindingMode.TwoWay);
            IsMicActiveProperty = BindableProperty.Create ("IsMicActive", typeof (bool), typeof (PerioEntryButtonView), false, BindingMode.TwoWay);
        }

        public PerioEntryButtonView () {
            // Builds the controls declared in XAML, so named elements can be used only after this
            // call.
            InitializeComponent ();
        }

        /// <summary>
        /// Being async void, the method returns to its caller at the first await, and the caller
        /// cannot await it.
        /// </summary>
        async void PlayTapAnimation(Frame frame){

            // Both 250-duration color animations start together and write the same
            // BackgroundColor, and WhenAll finishes when both have finished.
            await Task.WhenAll(
                frame.ColorTo(Color.White,Color.LightGray,c =>frame.BackgroundColor = c, 250),
                frame.ColorTo(Color.LightGray,Color.White,c =>frame.BackgroundColor = c, 250)
            );
        }
    }
}
