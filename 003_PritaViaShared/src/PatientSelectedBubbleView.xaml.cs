/*
 * A tappable view that shows one patient as a coloured bubble with initials and an optional photo.
 * Assigning the patient derives the initials, then a colour hashed from those initials, then a
 * lighter background and a darker text shade from that colour. The photo is kept both as raw bytes
 * and as an image source built from them, so a second bubble can be built from an existing one
 * with the same patient and bytes. The tap command is only stored here for the layout to bind to.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
    // The Patient Selected bubble is a variant of the patient bubble that is activated on 
    // tap. It should be used to indicate the operable patient (something that, under normal
    // circumstances, has to be selected explicitly by tapping on it).
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSelectedBubbleView : ContentViewBase 
    {
        // Bindable props.
        public static BindableProperty PatientProperty =
            BindableProperty.Create(nameof(Patient), typeof(PatientX), typeof(PatientSelectedBubbleView), null,
                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty DisplayInitialsProperty =
            BindableProperty.Create(nameof(DisplayInitials), typeof(string), typeof(PatientSelectedBubbleView), "",
                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty PatientColorProperty =
            BindableProperty.Create(nameof(PatientColor), typeof(Color), typeof(PatientSelectedBubbleView), Color.White,
                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty PatientColorBackgroundProperty =
            BindableProperty.Create(nameof(PatientColorBackground), typeof(Color), typeof(PatientSelectedBubbleView), Color.White,
                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty PatientColorTextProperty =
            BindableProperty.Create(nameof(PatientColorText), typeof(Color), typeof(PatientSelectedBubbleView), Color.White,
                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty PatientImageProperty =
            BindableProperty.Create(nameof(PatientImage), typeof(ImageSource), typeof(PatientSelectedBubbleView), null,
                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty OnTapCommandProperty =
            BindableProperty.Create(nameof(OnTapCommand), typeof(IAsyncCommand), typeof(PatientSelectedBubbleView), null,
                defaultBindingMode: BindingMode.OneWay);

        // Patient bound to object.
        public PatientX Patient {
            get { return (PatientX)GetValue(PatientProperty); }
            // The initials and colours are worked out only when this setter runs, as the
            // constructors do. A binding that sets PatientProperty directly does not pass through
            // here, so those values would stay at their defaults.
            set {
                SetValue(PatientProperty, value);
                // Each name contributes its first letter followed by a dot, and an empty name
                // contributes nothing. For example, FName "Ann" with an empty LName gives "A..",
                // and a null patient gives "".
                DisplayInitials = Patient == null ? "" : $"{(string.IsNullOrEmpty(Patient.FName) ? "" : Patient.FName.Substring(0, 1))}.{(string.IsNullOrEmpty(Patient.LName) ? "" : Patient.LName.Substring(0, 1))}.";
                PatientColor = ColorHash(DisplayInitials);

                var accentColor = PatientColor;
                // The background is the accent lightened by 0.4 with saturation set to 0.85, and
                // the text is the accent darkened by 0.4. This keeps both shades tied to the same
                // hashed hue.
                PatientColorBackground = accentColor.AddLuminosity(0.4).WithSaturation(0.85);
                PatientColorText = accentColor.AddLuminosity(-0.4);
            }
        }

        public string DisplayInitials 
        {
            get { return (string)GetValue(DisplayInitialsProperty); }
            set { SetValue(DisplayInitialsProperty, value);  }
        }
        public Color PatientColor 
        {
            get { return (Color)GetValue(PatientColorProperty); }
            set { SetValue(PatientColorProperty, value); }
        }
        public Color PatientColorBackground
        {
            get { return (Color)GetValue(PatientColorBackgroundProperty); }
            set { SetValue(PatientColorBackgroundProperty, value); }
        }
        public Color PatientColorText 
        {
            get { return (Color)GetValue(PatientColorTextProperty); }
            set { SetValue(PatientColorTextProperty, value); }
        }
        public ImageSource PatientImage 
        {
            get { return (ImageSource)GetValue(PatientImageProperty); }
            set { SetValue(PatientImageProperty, value); }
        }

        public IAsyncCommand OnTapCommand 
        {
            get { return (IAsyncCommand)GetValue(OnTapCommandProperty); }
            set { SetValue(OnTapCommandProperty, value); }
        }

        public byte[] PatientImageRaw;

        public PatientSelectedBubbleView(PatientSelectedBubbleView patientSelectedBubbleView)
        {
            InitializeComponent();
            // Going through the Patient setter recomputes the initials and colours instead of
            // copying them from the source bubble.
            Patient = patientSelectedBubbleView.Patient;
            // The source's byte array is shared, not duplicated.
            PatientImageRaw = patientSelectedBubbleView.PatientImageRaw;

            if (patientSelectedBubbleView.PatientImageRaw != null)
            {
                // The factory reads the PatientImageRaw field each time the image is loaded,
                // whereas the other constructor captures its own parameter.
                PatientImage = ImageSource.FromStream(() => new MemoryStream(PatientImageRaw));
            }
        }


        public PatientSelectedBubbleView(PatientX patient, byte[] patientImage = null)
        {
            InitializeComponent();
            Patient = patient;
            PatientImageRaw = patientImage;

            if (patientImage != null)
            {
                // FromStream calls this factory whenever the image loads, so each load gets a
                // fresh MemoryStream over the same bytes.
                PatientImage = ImageSource.FromStream(() => new MemoryStream(patientImage));
            }
        }

        /// <summary>
        /// This method sets the patient's image from the given raw bytes.
        /// </summary>
        /// <param name="patientImage"></param>
        public void SetPatientImage(byte[] patientImage)
        {
            PatientImageRaw = patientImage;
            // Passing null clears the raw bytes but leaves the PatientImage already shown in
            // place.
            if (patientImage != null)
            {
                PatientImage = ImageSource.FromStream(() => new MemoryStream(patientImage));
            }
        }

        /// <summary>
        /// Equal strings always give the same colour, because the result depends only on the sum of
        /// the character codes.
        /// </summary>
        public Color ColorHash(string rawString)
        {
            double seed = 0;

            // For example, "A.B." sums to 65+46+66+46 = 223, so the three channels come from the
            // sines of 224, 225 and 226.
            foreach (var c in rawString)
            {
                seed += c;
            }

            // Each channel drops the first six characters of the sine's text form and parses the
            // rest as a fraction after "0.". If parsing fails, TryParse leaves the channel at 0.
            double.TryParse("0." + Math.Sin(seed + 1).ToString().Substring(6), NumberStyles.Float, CultureInfo.InvariantCulture, out double r);
            double.TryParse("0." + Math.Sin(seed + 2).ToString().Substring(6), NumberStyles.Float, CultureInfo.InvariantCulture, out double g);
            double.TryParse("0." + Math.Sin(seed + 3).ToString().Substring(6), NumberStyles.Float, CultureInfo.InvariantCulture, out double b);

            // Scaling by 256 and taking the floor of the remainder gives a whole number from 0 to
            // 255, which is divided by 256 again below to get the 0 to 1 range that FromRgb
            // expects.
            r = Math.Floor((r * 256) % 256);
            g = Math.Floor((g * 256) % 256);
            b = Math.Floor((b * 256) % 256);

            Color color = Color.FromRgb(r / 256, g / 256, b / 256);
            return color;
        }
    }
}
