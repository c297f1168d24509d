/*
 * A bubble view shows a patient either as initials on a tinted colour or as an image. Setting
 * Patient derives the initials, and from them a base colour, a lighter background and a darker
 * text colour, all stored in bindable properties for the XAML to read. Both constructors set
 * Patient first, then optionally wrap raw image bytes in an ImageSource. They then set the two
 * display flags so that exactly one of text or image shows. ColorHash turns a string into a
 * repeatable colour, so equal initials always get equal colours.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PatientSelectedBubbleView : ContentViewBase {
        /// <summary>
        /// Raw image bytes kept so another bubble can be built from this one through the copy
        /// constructor.
        /// </summary>
        public byte[] PatientImageRaw;
        public static BindableProperty PatientProperty = BindableProperty.Create (
            nameof (Patient),
            typeof (PatientX),
            typeof (PatientSelectedBubbleView),
            default (PatientX),
            BindingMode.TwoWay);

        public static BindableProperty DisplayInitialsProperty = BindableProperty.Create (
            nameof (DisplayInitials),
            typeof (string),
            typeof (PatientSelectedBubbleView),
            "",
            BindingMode.TwoWay);

        public static BindableProperty PatientColorProperty = BindableProperty.Create (
            nameof (PatientColor),
            typeof (Color),
            typeof (PatientSelectedBubbleView),
            Color.White,
            BindingMode.TwoWay);

        public static BindableProperty PatientColorBackgroundProperty = BindableProperty.Create (
            nameof (PatientColorBackground),
            typeof (Color),
            typeof (PatientSelectedBubbleView),
            Color.White,
            BindingMode.TwoWay);

        public static BindableProperty PatientColorTextProperty = BindableProperty.Create (
            nameof (PatientColorText),
            typeof (Color),
            typeof (PatientSelectedBubbleView),
            Color.White,
            BindingMode.TwoWay);

        public static BindableProperty PatientImageProperty = BindableProperty.Create (
            nameof (PatientImage),
            typeof (ImageSource),
            typeof (PatientSelectedBubbleView),
            default (ImageSource),
            BindingMode.TwoWay);

        public static BindableProperty DoDisplayTextProperty = BindableProperty.Create (
            nameof (DoDisplayText),
            typeof (bool),
            typeof (PatientSelectedBubbleView),
            true,
            BindingMode.TwoWay);

        public static BindableProperty DoDisplayImageProperty = BindableProperty.Create (
            nameof (DoDisplayImage),
            typeof (bool),
            typeof (PatientSelectedBubbleView),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// The initials and the three colours are refreshed only when this CLR setter runs. A
        /// binding that writes PatientProperty through SetValue does not pass through here.
        /// </summary>
        public PatientX Patient {
            get { return (PatientX) GetValue (PatientProperty); }
            set {
                SetValue (PatientProperty, value);
                // A patient named Jane Doe gives "J.D."; a null patient gives an empty string.
                DisplayInitials = (Patient == null ? "" : String.Format ("{0}.{1}.", Patient.FName[0], Patient.LName[0]));
                PatientColor = ColorHash (DisplayInitials);
                Color patientColor = PatientColor;
                // Background is the base colour lightened by 0.4 and set to 0.85 saturation.
                // PatientColor is read again before the text step so the text colour starts from
                // the unmodified base.
                patientColor = patientColor.AddLuminosity (0.4);
                PatientColorBackground = patientColor.WithSaturation (.85);
                patientColor = PatientColor;
                PatientColorText = patientColor.AddLuminosity (-.4);
            }
        }

        public bool DoDisplayText {
            get => (bool) GetValue (DoDisplayTextProperty);
            set => SetValue (DoDisplayTextProperty, value);
        }

        public bool DoDisplayImage {
            get => (bool) GetValue (DoDisplayImageProperty);
            set => SetValue (DoDisplayImageProperty, value);
        }

        public string DisplayInitials {
            get => (string) GetValue (DisplayInitialsProperty);
            set => SetValue (DisplayInitialsProperty, value);
        }

        public Color PatientColor {
            get => (Color) GetValue (PatientColorProperty);
            set => SetValue (PatientColorProperty, value);
        }

        public Color PatientColorBackground {
            get => (Color) GetValue (PatientColorBackgroundProperty);
            set => SetValue (PatientColorBackgroundProperty, value);
        }

        public Color PatientColorText {
            get => (Color) GetValue (PatientColorTextProperty);
            set => SetValue (PatientColorTextProperty, value);
        }

        public ImageSource PatientImage {
            get { return (ImageSource) GetValue (PatientImageProperty); }
            set { SetValue (PatientImageProperty, value); }
        }

        public static BindableProperty OnTapCommandProperty = BindableProperty.Create (
            nameof (OnTapCommand),
            typeof (IAsyncCommand),
            typeof (PatientSelectedBubbleView),
            default (IAsyncCommand),
            BindingMode.TwoWay);

        public IAsyncCommand OnTapCommand {
            get { return (IAsyncCommand) GetValue (OnTapCommandProperty); }
            set { SetValue (OnTapCommandProperty, value); }
        }

        /// <summary>
        /// Builds a second bubble showing the same patient and image as the given one.
        /// </summary>
        public PatientSelectedBubbleView (PatientSelectedBubbleView patientSelectedBubbleView) {
            InitializeComponent ();
            Patient = patientSelectedBubbleView.Patient;
            PatientImageRaw = patientSelectedBubbleView.PatientImageRaw;
            if (patientSelectedBubbleView.PatientImageRaw != null) {
                // The lambda reads the PatientImageRaw field each time the stream is opened, so it
                // streams whatever array the field holds at that moment.
                PatientImage = ImageSource.FromStream (() => { return new MemoryStream (PatientImageRaw); });
            }
            // The text flag follows whether the source had an image. The image flag is the inverse
            // of the source's text flag, not of this instance's.
            DoDisplayText = patientSelectedBubbleView.PatientImage == default;
            DoDisplayImage = !patientSelectedBubbleView.DoDisplayText;
        }

        public PatientSelectedBubbleView (PatientX patient, byte[] patientImage = null) {
            InitializeComponent ();
            Patient = patient;
            PatientImageRaw = patientImage;
            if (patientImage != null) {
                // Each open wraps the same byte array in a new MemoryStream, so the source can be
                // read more than once.
                PatientImage = ImageSource.FromStream (() => { return new MemoryStream (patientImage); });
            }
            // Text shows only when no image was supplied, and the image shows otherwise.
            DoDisplayText = PatientImage == default;
            DoDisplayImage = !DoDisplayText;
        }

        /// <summary>
        /// Sums the char codes, so anagrams such as "A.B." and "B.A." get the same colour. Each
        /// channel comes from the sine of sum+1, sum+2 or sum+3.
        /// </summary>
        public Color ColorHash (string rawString) {
            double sum = 0;
            foreach (char t in rawString) {
                sum += t;
            }
            // The sine's invariant-culture text is taken from its seventh character on and read
            // back as a fraction; if parsing fails the channel stays 0. For an empty string, sum
            // is 0 and Sin(1) prints as 0.8414709848078965, leaving 709848078965, so r is
            // 0.709848078965.
            double.TryParse ("0." + Math.Sin (sum + 1).ToString (CultureInfo.InvariantCulture).Substring (6), NumberStyles.Float, CultureInfo.InvariantCulture, out double r);
            double.TryParse ("0." + Math.Sin (sum + 2).ToString (CultureInfo.InvariantCulture).Substring (6), NumberStyles.Float, CultureInfo.InvariantCulture, out double g);
            double.TryParse ("0." + Math.Sin (sum + 3).ToString (CultureInfo.InvariantCulture).Substring (6), NumberStyles.Float, CultureInfo.InvariantCulture, out double b);
            // Each fraction is scaled to a whole 0–255 level, so r = floor(0.7098 × 256) = 181.
            r = Math.Floor ((r * 256) % 256);
            g = Math.Floor ((g * 256) % 256);
            b = Math.Floor ((b * 256) % 256);
            // Levels are divided by 256, not 255, so each channel stays below 1.0. In the example,
            // red is 181/256, about 0.707.
            return Color.FromRgb (r / 256, g / 256, b / 256);
        }
    }
}
