/*
 * A keypad for entering periodontal chart values: tapping a digit, flag, toggle or backspace
 * button raises the matching bound command, if any, and then flashes that button's frame.
 * Commands, colors and mode flags are bindable properties, so a parent page or view model supplies
 * them. Each command this code invokes is null-checked, so an unbound command leaves the tap with
 * only its flash. Digit taps pass through HandleNumberTapped, which adds 10 while IsShowingOverTen
 * is set and then clears it. The frames the handlers animate come from the XAML loaded in the
 * constructor.
 */
using System;
using System.Windows.Input;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PerioEntryButtonView : ContentViewBase
	{
		/// <summary>
		/// Command properties are registered with no default value, so they are null until the
		/// owner binds them, and taps on their buttons then only animate.
		/// </summary>
		public static BindableProperty NumberPressedCommandProperty =
			BindableProperty.Create(nameof(NumberPressedCommand), typeof(ICommand), typeof(PerioEntryButtonView));
		public ICommand NumberPressedCommand
		{
			get => (ICommand)GetValue(NumberPressedCommandProperty);
			set => SetValue(NumberPressedCommandProperty, value);
		}

		public static BindableProperty IsSkippedToggledCommandProperty =
			BindableProperty.Create(nameof(IsSkippedToggledCommand), typeof(ICommand), typeof(PerioEntryButtonView));
		public ICommand IsSkippedToggledCommand
		{
			get => (ICommand)GetValue(IsSkippedToggledCommandProperty);
			set => SetValue(IsSkippedToggledCommandProperty, value);
		}

		public static BindableProperty ViewAllCommandProperty =
			BindableProperty.Create(nameof(ViewAllCommand), typeof(ICommand), typeof(PerioEntryButtonView));
		public ICommand ViewAllCommand
		{
			get => (ICommand)GetValue(ViewAllCommandProperty);
			set => SetValue(ViewAllCommandProperty, value);
		}

		public static BindableProperty BleedingFlagCommandProperty =
			BindableProperty.Create(nameof(BleedingFlagCommand), typeof(ICommand), typeof(PerioEntryButtonView));
		public ICommand BleedingFlagCommand
		{
			get => (ICommand)GetValue(BleedingFlagCommandProperty);
			set => SetValue(BleedingFlagCommandProperty, value);
		}

		public static BindableProperty BackspaceCommandProperty =
			BindableProperty.Create(nameof(BackspaceCommand), typeof(ICommand), typeof(PerioEntryButtonView));
		public ICommand BackspaceCommand
		{
			get => (ICommand)GetValue(BackspaceCommandProperty);
			set => SetValue(BackspaceCommandProperty, value);
		}

		/// <summary>
		/// The four marker colors are exposed for the owner to set or bind; the code-behind itself
		/// never reads them.
		/// </summary>
		public static BindableProperty PlaqueColorProperty =
			BindableProperty.Create(nameof(PlaqueColor), typeof(Color), typeof(PerioEntryButtonView));
		public Color PlaqueColor
		{
			get => (Color)GetValue(PlaqueColorProperty);
			set => SetValue(PlaqueColorProperty, value);
		}

		public static BindableProperty CalculusColorProperty =
			BindableProperty.Create(nameof(CalculusColor), typeof(Color), typeof(PerioEntryButtonView));
		public Color CalculusColor
		{
			get => (Color)GetValue(CalculusColorProperty);
			set => SetValue(CalculusColorProperty, value);
		}

		public static BindableProperty BleedingColorProperty =
			BindableProperty.Create(nameof(BleedingColor), typeof(Color), typeof(PerioEntryButtonView));
		public Color BleedingColor
		{
			get => (Color)GetValue(BleedingColorProperty);
			set => SetValue(BleedingColorProperty, value);
		}

		public static BindableProperty SuppurationColorProperty =
			BindableProperty.Create(nameof(SuppurationColor), typeof(Color), typeof(PerioEntryButtonView));
		public Color SuppurationColor
		{
			get => (Color)GetValue(SuppurationColorProperty);
			set => SetValue(SuppurationColorProperty, value);
		}

		/// <summary>
		/// Works as a one-shot +10 modifier: the toggle button flips it, and HandleNumberTapped
		/// resets it to false after every digit, whether or not a command is bound.
		/// </summary>
		public static BindableProperty IsShowingOverTenProperty =
			BindableProperty.Create(nameof(IsShowingOverTen), typeof(bool), typeof(PerioEntryButtonView));
		public bool IsShowingOverTen
		{
			get => (bool)GetValue(IsShowingOverTenProperty);
			set => SetValue(IsShowingOverTenProperty, value);
		}

		public static BindableProperty IsEnteringTripletsProperty =
			BindableProperty.Create(nameof(IsEnteringTriplets), typeof(bool), typeof(PerioEntryButtonView));
		public bool IsEnteringTriplets
		{
			get => (bool)GetValue(IsEnteringTripletsProperty);
			set => SetValue(IsEnteringTripletsProperty, value);
		}

		public static BindableProperty IsMicActiveProperty =
			BindableProperty.Create(nameof(IsMicActive), typeof(bool), typeof(PerioEntryButtonView));
		public bool IsMicActive
		{
			get => (bool)GetValue(IsMicActiveProperty);
			set => SetValue(IsMicActiveProperty, value);
		}

		public static BindableProperty IsGingMargPositiveProperty =
			BindableProperty.Create(nameof(IsGingMargPositive), typeof(bool), typeof(PerioEntryButtonView));
		public bool IsGingMargPositive
		{
			get => (bool)GetValue(IsGingMargPositiveProperty);
			set => SetValue(IsGingMargPositiveProperty, value);
		}

		public static BindableProperty IsSkippedProperty =
			BindableProperty.Create(nameof(IsSkipped), typeof(bool), typeof(PerioEntryButtonView));
		public bool IsSkipped
		{
			get => (bool)GetValue(IsSkippedProperty);
			set => SetValue(IsSkippedProperty, value);
		}

		public PerioEntryButtonView()
		{
			// Must run first, because it creates the named frames (_frame0 to _frame9,
			// _framePlaque and the rest) that every tap handler animates.
			InitializeComponent();
		}

		private void ButtonPlaque_Tapped(object sender, EventArgs e)
		{
			// Each flag button passes its BleedingFlags value as the command parameter, so one
			// bound command handles all four markers. The command runs before the flash, so an
			// exception from it skips the animation.
			BleedingFlagCommand?.Execute(BleedingFlags.Plaque);
			StartColorAnimation(_framePlaque);
		}

		private void ButtonCalculus_Tapped(object sender, EventArgs e)
		{
			BleedingFlagCommand?.Execute(BleedingFlags.Calculus);
			StartColorAnimation(_frameCalculus);
		}

		private void ButtonBleeding_Tapped(object sender, EventArgs e)
		{
			BleedingFlagCommand?.Execute(BleedingFlags.Bleeding);
			StartColorAnimation(_frameBleeding);
		}

		private void ButtonSuppuration_Tapped(object sender, EventArgs e)
		{
			BleedingFlagCommand?.Execute(BleedingFlags.Suppuration);
			StartColorAnimation(_frameSuppuration);
		}

		private void ButtonToggleNumbers_Tapped(object sender, EventArgs e)
		{
			// Raises no command and only changes local state. Tapping twice before a digit cancels
			// the offset, and the flag's binding can carry the change to the owner.
			IsShowingOverTen = !IsShowingOverTen;
			StartColorAnimation(_frameToggle);
		}

		private void ButtonBack_Tapped(object sender, EventArgs e)
		{
			// Backspace passes no parameter; the bound command decides what to remove.
			BackspaceCommand?.Execute(null);
			StartColorAnimation(_frameBack);
		}

		private void Button0_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(0);
			StartColorAnimation(_frame0);
		}

		private void Button1_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(1);
			StartColorAnimation(_frame1);
		}

		private void Button2_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(2);
			StartColorAnimation(_frame2);
		}

		private void Button3_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(3);
			StartColorAnimation(_frame3);
		}

		private void Button4_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(4);
			StartColorAnimation(_frame4);
		}

		private void Button5_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(5);
			StartColorAnimation(_frame5);
		}

		private void Button6_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(6);
			StartColorAnimation(_frame6);
		}

		private void Button7_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(7);
			StartColorAnimation(_frame7);
		}

		private void Button8_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(8);
			StartColorAnimation(_frame8);
		}

		private void Button9_Tapped(object sender, EventArgs e)
		{
			HandleNumberTapped(9);
			StartColorAnimation(_frame9);
		}

		/// <summary>
		/// Shared by all ten digit handlers so that the over-ten offset and its reset happen in one
		/// place, in a fixed order.
		/// </summary>
		private void HandleNumberTapped(int numberInitial)
		{
			// Example: with the toggle on, tapping 3 sends 13; with it off, tapping 3 sends 3.
			// Digits therefore yield 0 to 19.
			numberInitial = IsShowingOverTen ? numberInitial + 10 : numberInitial;
			NumberPressedCommand?.Execute(numberInitial);
			// The reset comes after Execute, so the command sees the toggle still on if it reads
			// this property during the call.
			IsShowingOverTen = false;
		}

		private void StartColorAnimation(Frame frame)
		{
			// Snapping to gray first means a button tapped again mid-fade restarts its flash from
			// full gray instead of from a partly faded color.
			frame.BackgroundColor = Color.Gray;
			// ColorTo drives the fade from gray to light gray through the callback, which writes
			// each step to the frame's background, with 250 passed as its length.
			frame.ColorTo(Color.Gray, Color.LightGray, c => frame.BackgroundColor = c, 250);
		}
	}
}
