/*
 * Keeps an Entry's text to a non-negative whole number. Each change strips non-digits and leading
 * zeros, writes the digits back after LeadingCharacter, and sets the two-way IntValue. An IntValue
 * set while unfocused is written into Text and reparsed by the same handler. A failed parse turns
 * the text red, and the earlier colour is restored on the next success.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODEntryInt : Entry
    {
        public string LeadingCharacter
        {
            get { return (string)GetValue(LeadingCharacterProperty); }
            set { SetValue(LeadingCharacterProperty, value); }
        }
        public static readonly BindableProperty LeadingCharacterProperty =
            BindableProperty.Create("LeadingCharacter", typeof(string), typeof(ODEntryInt), "", BindingMode.OneWay);

        public int IntValue
        {
            get { return (int)GetValue(IntValueProperty); }
            set { SetValue(IntValueProperty, value); }
        }

        public static readonly BindableProperty IntValueProperty =
            BindableProperty.Create("IntValue", typeof(int), typeof(ODEntryInt), default(int), BindingMode.TwoWay, null, IntChanged);

        /// <summary>
        /// Skipped while focused, since the handler sets IntValue on each keystroke and rewriting
        /// Text would disturb typing.
        /// </summary>
        private static void IntChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var odEntryInt = (ODEntryInt)bindable;
            if (odEntryInt.IsFocused)
                return;

            odEntryInt.Text = ((int)newValue).ToString("0");
        }

        public bool IsValidInt
        {
            get { return (bool)GetValue(IsValidIntProperty); }
            set { SetValue(IsValidIntProperty, value); }
        }

        public static readonly BindableProperty IsValidIntProperty =
            BindableProperty.Create("IsValidInt", typeof(bool), typeof(ODEntryInt), false, BindingMode.TwoWay);

        public Action<bool> OnIntChanged
        {
            get { return (Action<bool>)GetValue(OnIntChangedProperty); }
            set { SetValue(OnIntChangedProperty, value); }
        }

        public static readonly BindableProperty OnIntChangedProperty =
            BindableProperty.Create("OnIntChanged", typeof(Action<bool>), typeof(ODEntryInt), default(Action<bool>), BindingMode.TwoWay);

        /// <summary>
        /// Colour from before the entry turned red. It is null outside the red state, so repeated
        /// failures don't store red here.
        /// </summary>
        private Color? _validTextColor;

        public ODEntryInt()
        {
            InitializeComponent();
            TextChanged += ODEntryInt_TextChanged;
        }

        private void ODEntryInt_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (ODEntryInt)sender;
            if (String.IsNullOrEmpty(e.NewTextValue))
            {
                entry.Text = LeadingCharacter;
                IntValue = 0;
                return;
            }

            string newValue = e.NewTextValue;
            var numDigits = new string(newValue.Where(x => Char.IsDigit(x)).ToArray());
            // PadLeft keeps one "0" for all-zero input, e.g. "007" becomes "7" and "000" becomes
            // "0". With no digits the string stays empty and fails to parse below.
            numDigits = numDigits.Length > 0 ? numDigits.TrimStart('0').PadLeft(1, '0') : numDigits;

            // Fails for empty digits or values beyond Int32, e.g. "3000000000". IntValue then
            // keeps its old value while Text is still rewritten.
            if (int.TryParse(numDigits, out int newIntValue))
            {
                IsValidInt = true;
                if (_validTextColor.HasValue)
                {
                    entry.TextColor = _validTextColor.Value;
                    _validTextColor = null;
                }
                IntValue = newIntValue;
                OnIntChanged?.Invoke(false);
            }
            else
            {
                IsValidInt = false;
                if (!_validTextColor.HasValue)
                    _validTextColor = entry.TextColor;
                entry.TextColor = Color.Red;
            }

            numDigits = numDigits.Insert(0, LeadingCharacter);
            entry.Text = numDigits;
        }
    }
}
