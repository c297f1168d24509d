/*
 * Turns typed text into an amount with two implied decimal places. Each text change keeps only the
 * digits, puts a decimal point before the last two and writes the result back after
 * LeadingCharacter. The parsed number goes into the two-way DoubleValue. A DoubleValue set while
 * the entry is unfocused is formatted into Text and passes through the same handler.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODEntryDouble : Entry
    {
        public string LeadingCharacter
        {
            get { return (string)GetValue(LeadingCharacterProperty); }
            set { SetValue(LeadingCharacterProperty, value); }
        }
        public static readonly BindableProperty LeadingCharacterProperty =
            BindableProperty.Create("LeadingCharacter", typeof(string), typeof(ODEntryDouble), "", BindingMode.OneWay);

        public double DoubleValue
        {
            get { return (double)GetValue(DoubleValueProperty); }
            set { SetValue(DoubleValueProperty, value); }
        }

        public static readonly BindableProperty DoubleValueProperty =
            BindableProperty.Create("DoubleValue", typeof(double), typeof(ODEntryDouble), default(double), BindingMode.TwoWay, null, DoubleChanged);

        /// <summary>
        /// Skipped while focused, because the handler sets DoubleValue on each keystroke and
        /// rewriting Text then would disturb typing. Otherwise the format rounds, e.g. 12.345
        /// becomes "12.35", which the handler stores back as 12.35.
        /// </summary>
        private static void DoubleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var odEntryDouble = (ODEntryDouble)bindable;
            if (odEntryDouble.IsFocused)
                return;

            odEntryDouble.Text = ((double)newValue).ToString("0.00");
        }

        public bool IsValidDouble
        {
            get { return (bool)GetValue(IsValidDoubleProperty); }
            set { SetValue(IsValidDoubleProperty, value); }
        }

        public static readonly BindableProperty IsValidDoubleProperty =
            BindableProperty.Create("IsValidDouble", typeof(bool), typeof(ODEntryDouble), false, BindingMode.TwoWay);

        public Action<bool> OnDoubleChanged
        {
            get { return (Action<bool>)GetValue(OnDoubleChangedProperty); }
            set { SetValue(OnDoubleChangedProperty, value); }
        }

        public static readonly BindableProperty OnDoubleChangedProperty =
            BindableProperty.Create("OnDoubleChanged", typeof(Action<bool>), typeof(ODEntryDouble), default(Action<bool>), BindingMode.TwoWay);

        public ODEntryDouble()
        {
            InitializeComponent();
            TextChanged += ODEntryDouble_TextChanged;
        }

        private void ODEntryDouble_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (ODEntryDouble)sender;
            if (String.IsNullOrEmpty(e.NewTextValue))
            {
                entry.Text = LeadingCharacter;
                DoubleValue = 0;
                return;
            }

            string newValue = e.NewTextValue;
            // Example: "$1,234" keeps "1234". Leading zeros are stripped so the point is placed by
            // significant digits only.
            var numDigits = new string(newValue.Where(x => Char.IsDigit(x)).ToArray());
            numDigits = numDigits.TrimStart('0');
            // "1234" becomes "12.34". Shorter input is padded to two digits behind "0.", so "5"
            // gives "0.05" and no digits gives "0.00".
            if (numDigits.Length > 2)
            {
                numDigits = numDigits.Insert(numDigits.Length - 2, ".");
            }
            else
            {
                while (numDigits.Length < 2)
                {
                    numDigits = numDigits.Insert(0, "0");
                }

                numDigits = numDigits.Insert(0, ".");
                numDigits = numDigits.Insert(0, "0");
            }

            // Invariant culture, so the inserted '.' is read as the decimal separator.
            if (double.TryParse(numDigits, NumberStyles.Float, CultureInfo.InvariantCulture, out double newDoubleValue))
            {
                IsValidDouble = true;
                DoubleValue = newDoubleValue;
                OnDoubleChanged?.Invoke(false);
            }
            else
            {
                IsValidDouble = false;
                entry.TextColor = Color.Red;
            }

            numDigits = numDigits.Insert(0, LeadingCharacter);
            // This raises TextChanged again. If LeadingCharacter has no digits, the same string
            // comes back, e.g. "$12.34" yields "1234" and then "$12.34".
            entry.Text = numDigits;
        }
    }
}
