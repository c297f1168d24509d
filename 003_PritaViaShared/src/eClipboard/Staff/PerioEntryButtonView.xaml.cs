/*
 * A Xamarin.Forms keypad view for entering numbers and status flags. It keeps no entry data of its
 * own: each tap either runs a bound ICommand or changes one of its own bindable properties, and
 * then plays a short animation on the tapped frame. Digit keys go through HandleNumberTapped,
 * which adds 10 while the over-ten toggle is on and then turns the toggle off, so the toggle
 * affects only the next digit. Flag keys send a RenneRen.BleedingFlags value to
 * BleedingFlagCommand and play a scale pulse, while digit, toggle and backspace keys play a
 * background color flash.
 */
using System;
using System.Windows.Input;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Sessions.PerioExam;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioEntryButtonView : ContentViewBase
    {
        /// <summary>
        /// Each static BindableProperty backs the CLR property of the same name, and the nameof
        /// argument must keep matching that wrapper's name for XAML bindings and property-change
        /// notifications to line up.
        /// </summary>
        public static BindableProperty NumberPressedCommandProperty = BindableProperty.Create(nameof(NumberPressedCommand),
            typeof(ICommand), typeof(PerioEntryButtonView));

        public static BindableProperty BleedingFlagCommandProperty = BindableProperty.Create(nameof(BleedingFlagCommand),
            typeof(ICommand), typeof(PerioEntryButtonView));

        public static BindableProperty BackspaceCommandProperty = BindableProperty.Create(nameof(BackspaceCommand),
            typeof(ICommand), typeof(PerioEntryButtonView));

        public static BindableProperty PlaqueColorProperty = BindableProperty.Create(nameof(PlaqueColor),
            typeof(Color), typeof(PerioEntryButtonView));

        public static BindableProperty CalculusColorProperty = BindableProperty.Create(nameof(CalculusColor),
            typeof(Color), typeof(PerioEntryButtonView));

        public static BindableProperty BleedingColorProperty = BindableProperty.Create(nameof(BleedingColor),
            typeof(Color), typeof(PerioEntryButtonView));

        public static BindableProperty SuppurationColorProperty = BindableProperty.Create(nameof(SuppurationColor),
            typeof(Color), typeof(PerioEntryButtonView));

        /// <summary>
        /// Changed only by the view itself: flipped by the toggle key and cleared after every digit
        /// in HandleNumberTapped.
        /// </summary>
        public static BindableProperty IsShowingOverTenProperty = BindableProperty.Create(nameof(IsShowingOverTen),
            typeof(bool), typeof(PerioEntryButtonView));

        /// <summary>
        /// TwoWay by default, so a value changed on the view (for example by a control in its XAML)
        /// is written back to the bound source; the other properties here, except
        /// IsGingMargPositive, use the default binding mode.
        /// </summary>
        public static BindableProperty IsEnteringTripletsProperty = BindableProperty.Create(nameof(IsEnteringTriplets),
            typeof(bool), typeof(PerioEntryButtonView), defaultBindingMode: BindingMode.TwoWay);

        public static BindableProperty IsGingMargPositiveProperty = BindableProperty.Create(nameof(IsGingMargPositive),
            typeof(bool), typeof(PerioEntryButtonView), defaultBindingMode: BindingMode.TwoWay);

        public static BindableProperty IsSkippedProperty = BindableProperty.Create(nameof(IsSkipped),
            typeof(bool), typeof(PerioEntryButtonView));

        public static BindableProperty IsSkippedToggledCommandProperty = BindableProperty.Create(nameof(IsSkippedToggledCommand),
            typeof(ICommand), typeof(PerioEntryButtonView));

        public static BindableProperty ViewAllCommandProperty = BindableProperty.Create(nameof(ViewAllCommand),
            typeof(ICommand), typeof(PerioEntryButtonView));

        public static BindableProperty IsMicActiveProperty = BindableProperty.Create(nameof(IsMicActive),
            typeof(bool), typeof(PerioEntryButtonView));

        /// <summary>
        /// These wrappers only pass through GetValue and SetValue; keep any extra logic out of
        /// them, because Xamarin bindings set the BindableProperty directly and never call these
        /// setters.
        /// </summary>
        public ICommand NumberPressedCommand
        {
            get => (ICommand)GetValue(NumberPressedCommandProperty);
            set => SetValue(NumberPressedCommandProperty, value);
        }

        public ICommand IsSkippedToggledCommand
        {
            get => (ICommand)GetValue(IsSkippedToggledCommandProperty);
            set => SetValue(IsSkippedToggledCommandProperty, value);
        }

        public ICommand ViewAllCommand
        {
            get => (ICommand)GetValue(ViewAllCommandProperty);
            set => SetValue(ViewAllCommandProperty, value);
        }

        public ICommand BleedingFlagCommand
        {
            get => (ICommand)GetValue(BleedingFlagCommandProperty);
            set => SetValue(BleedingFlagCommandProperty, value);
        }

        public ICommand BackspaceCommand
        {
            get => (ICommand)GetValue(BackspaceCommandProperty);
            set => SetValue(BackspaceCommandProperty, value);
        }

        public Color PlaqueColor
        {
            get => (Color)GetValue(PlaqueColorProperty);
            set => SetValue(PlaqueColorProperty, value);
        }

        public Color CalculusColor
        {
            get => (Color)GetValue(CalculusColorProperty);
            set => SetValue(CalculusColorProperty, value);
        }

        public Color BleedingColor
        {
            get => (Color)GetValue(BleedingColorProperty);
            set => SetValue(BleedingColorProperty, value);
        }

        public Color SuppurationColor
        {
            get => (Color)GetValue(SuppurationColorProperty);
            set => SetValue(SuppurationColorProperty, value);
        }

        public bool IsEnteringTriplets
        {
            get => (bool)GetValue(IsEnteringTripletsProperty);
            set => SetValue(IsEnteringTripletsProperty, value);
        }

        public bool IsMicActive
        {
            get => (bool)GetValue(IsMicActiveProperty);
            set => SetValue(IsMicActiveProperty, value);
        }

        public bool IsGingMargPositive
        {
            get => (bool)GetValue(IsGingMargPositiveProperty);
            set => SetValue(IsGingMargPositiveProperty, value);
        }

        public bool IsSkipped
        {
            get => (bool)GetValue(IsSkippedProperty);
            set => SetValue(IsSkippedProperty, value);
        }

        public bool IsShowingOverTen
        {
            get => (bool)GetValue(IsShowingOverTenProperty);
            set => SetValue(IsShowingOverTenProperty, value);
        }

        /// <summary>
        /// InitializeComponent loads the XAML and assigns the _frame fields that the tap handlers
        /// animate, so it must run before any handler can fire.
        /// </summary>
        public PerioEntryButtonView()
        {
            InitializeComponent();
        }

        void ButtonPlaque_Tapped(object sender, System.EventArgs e)
        {
            // The null-conditional call means that with no command bound, a flag tap still plays
            // its pulse but sends nothing.
            BleedingFlagCommand?.Execute(RenneRen.BleedingFlags.Plaque);
            StatusButtonAnimation(_framePlaque);
        }

        void ButtonCalculus_Tapped(object sender, System.EventArgs e)
        {
            BleedingFlagCommand?.Execute(RenneRen.BleedingFlags.Calculus);
            StatusButtonAnimation(_frameCalculus);
        }

        void ButtonBleeding_Tapped(object sender, System.EventArgs e)
        {
            BleedingFlagCommand?.Execute(RenneRen.BleedingFlags.Bleeding);
            StatusButtonAnimation(_frameBleeding);
        }

        void ButtonSuppuration_Tapped(object sender, System.EventArgs e)
        {
            BleedingFlagCommand?.Execute(RenneRen.BleedingFlags.Suppuration);
            StatusButtonAnimation(_frameSuppuration);
        }

        void ButtonToggleNumbers_Tapped(object sender, System.EventArgs e)
        {
            // Sends nothing to any command; it only shifts the value of the next digit tapped, and
            // pressing it twice cancels the shift.
            IsShowingOverTen = !IsShowingOverTen;
            StartColorAnimation(_frameToggle);
        }

        void ButtonBack_Tapped(object sender, System.EventArgs e)
        {
            // Backspace carries no parameter, so the bound command gets null.
            BackspaceCommand?.Execute(null);
            StartColorAnimation(_frameBack);
        }

        void Button0_Tapped(object sender, System.EventArgs e)
        {
            // Each digit handler passes a fixed value from 0 to 9; the shift to the teens happens
            // only in HandleNumberTapped.
            HandleNumberTapped(0);
            StartColorAnimation(_frame0);
        }

        void Button1_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(1);
            StartColorAnimation(_frame1);
        }

        void Button2_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(2);
            StartColorAnimation(_frame2);
        }

        void Button3_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(3);
            StartColorAnimation(_frame3);
        }

        void Button4_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(4);
            StartColorAnimation(_frame4);
        }

        void Button5_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(5);
            StartColorAnimation(_frame5);
        }

        void Button6_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(6);
            StartColorAnimation(_frame6);
        }

        void Button7_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(7);
            StartColorAnimation(_frame7);
        }

        void Button8_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(8);
            StartColorAnimation(_frame8);
        }

        void Button9_Tapped(object sender, System.EventArgs e)
        {
            HandleNumberTapped(9);
            StartColorAnimation(_frame9);
        }

        /// <summary>
        /// Builds the number sent to NumberPressedCommand. With the toggle on, tapping 3 sends 13;
        /// with it off, tapping 3 sends 3. The values sent therefore range from 0 to 19.
        /// </summary>
        void HandleNumberTapped(int numberInitial)
        {
            numberInitial = IsShowingOverTen ? numberInitial + 10 : numberInitial;

            NumberPressedCommand?.Execute(numberInitial);

            // The toggle is reset after each digit, even when no command is bound, so a shifted
            // value applies to one entry only.
            IsShowingOverTen = false;
        }

        /// <summary>
        /// async void runs as fire-and-forget: the tap handler returns at once and does not wait
        /// for the flash to finish. The frame fades from white to a light blue in 250 units of
        /// length, then back to white in twice that, through ColorTo, whose callback writes each
        /// color into BackgroundColor.
        /// </summary>
        async void StartColorAnimation(Frame frame)
        {
            var InitialColor = Color.White;
            var FinalColor = Color.FromHex("#DAEDFD");

            uint Length = 250;

            await frame.ColorTo(InitialColor, FinalColor, c => frame.BackgroundColor = c, Length);
            // This call is not awaited, so the method ends while the fade back to white is still
            // running.
            frame.ColorTo(FinalColor, InitialColor, c => frame.BackgroundColor = c, 2 * Length);
        }

        /// <summary>
        /// The pulse grows the frame to 1.1 times its size and back to 1 using Xamarin's ScaleTo,
        /// 100 ms each step; the second await makes the shrink start only after the growth
        /// finishes.
        /// </summary>
        async void StatusButtonAnimation(Frame frame)
        {
            uint Length = 100;

            await frame.ScaleTo(1.1, Length);
            await frame.ScaleTo(1, Length);
        }
    }
}
