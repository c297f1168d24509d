/*
 * Implements a checkbox-style Xamarin.Forms view whose layout comes from compiled XAML, exposing
 * its label text, checked state and a command as bindable properties. Tapping runs TappedCommand,
 * which flips IsChecked; because that property binds two-way by default, the new state flows back
 * to the bound source.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODCheckBox : ContentViewBase
    {
        public static BindableProperty CheckedCommandProperty = BindableProperty.Create
            (
                propertyName: nameof(CheckedCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(ODCheckBox),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay
            );

        /// <summary>
        /// Defaults to two-way binding, so a XAML binding to IsChecked needs no explicit Mode to
        /// receive toggles.
        /// </summary>
        public static BindableProperty IsCheckedProperty = BindableProperty.Create
            (
                propertyName: nameof(IsChecked),
                returnType: typeof(bool),
                declaringType: typeof(ODCheckBox),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay
            );

        public static BindableProperty LabelTextProperty = BindableProperty.Create
            (
                propertyName: nameof(LabelText),
                returnType: typeof(string),
                declaringType: typeof(ODCheckBox),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay
            );

        #region Property

        public ICommand CheckedCommand
        {
            // Reads and writes go through the bindable property store, so bindings and styles can
            // supply the value.
            get { return (ICommand)GetValue(CheckedCommandProperty); }
            set { SetValue(CheckedCommandProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        #endregion Property

        public ODCheckBox()
        {
            // Builds the children declared in the XAML file.
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new Command on each read. Each execution inverts IsChecked, for example from
        /// false to true.
        /// </summary>
        public Command TappedCommand => new Command(async () =>
        {
            this.IsChecked = !this.IsChecked;
        });
    }
}
