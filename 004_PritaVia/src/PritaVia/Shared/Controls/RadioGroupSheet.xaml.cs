/*
 * Presents a titled sheet of radio options in which taps leave at most one option selected, and
 * revalidates the group after each tap. Assigning ListRadioButtons links each button back to this
 * sheet through its Parent field. A button's ClickCommand uses that link to clear the whole group
 * via DeselectAllButtons before selecting itself. Tapping the already selected button clears it
 * and leaves none selected. After every tap, the group's validator behaviors that hold a
 * RadioGroupValidator and are enabled and visible run again.
 */
using PritaVia.Api;
using PritaVia.Base;
using WeldaNex;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioGroupSheet : SheetViewBase
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(string), typeof(RadioGroupSheet), propertyChanged: HeaderPropertyChanged
        );

        public static readonly BindableProperty ListRadioButtonsProperty = BindableProperty.Create(
            nameof(ListRadioButtons), typeof(List<OdRadioButton>), typeof(RadioGroupSheet), propertyChanged: ListRadioButtonsPropertyChanged
            );

        /// <summary>
        /// One option in the sheet; it tracks both its current and its previous selection state.
        /// </summary>
        public class OdRadioButton : ExtendedBindableObject
        {
            public static readonly BindableProperty NameProperty = BindableProperty.Create(
                nameof(Name), typeof(string), typeof(OdRadioButton), propertyChanged: NamePropertyChanged
            );

            public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
                nameof(IsSelected), typeof(bool), typeof(OdRadioButton), propertyChanged: IsSelectedPropertyChanged
            );

            public string Name
            {
                get => GetValue(NameProperty).ToString();
                set => SetValue(NameProperty, value);
            }

            public bool IsSelected
            {
                get => (bool)GetValue(IsSelectedProperty);
                set => SetValue(IsSelectedProperty, value);
            }

            public bool WasSelected { get; set; }

            /// <summary>
            /// Tapping toggles. With A selected, tapping B clears A and selects B; tapping A again
            /// clears it and leaves nothing selected.
            /// </summary>
            public IAsyncCommand ClickCommand => SetCommand(() => ClickCommand,
            () => {
                // Captured before DeselectAllButtons, because that call sets IsSelected false.
                bool wasSelected = IsSelected; 
                Parent?.DeselectAllButtons();

                if (wasSelected == false)
                {
                    IsSelected = true;
                    // This must come after IsSelected is set, because that change callback has
                    // just stored the old value false here; this line overrides it to true.
                    WasSelected = true;
                }

                // This runs whether the tap selected or cleared the option, so validators also see
                // a group that has just been emptied.
                Parent
                ?.GroupValidator
                ?.ListBehaviorsInGroup
                ?.Where(x => x.ListValidators.Any(y => y is RadioGroupValidator) && x.DoValidate == true && x.IsViewVisible == true)
                ?.ToList()
                ?.ForEach(x => x.Validate());


            });

            /// <summary>
            /// Null until the button is placed in a sheet's ListRadioButtons. Without it, a tap can
            /// still select an unselected button but cannot clear anything, and no validation runs.
            /// </summary>
            public RadioGroupSheet Parent;

            private static void NamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
            {
                OdRadioButton radioButtonCur = (OdRadioButton)bindable;
                radioButtonCur.Name = newValue.ToString();
            }

            private static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
            {
                OdRadioButton radioButtonCur = bindable as OdRadioButton;
                if (radioButtonCur != null) {

                    radioButtonCur.IsSelected = (bool)newValue;
                    // Keeps the state from before the change, so after DeselectAllButtons the
                    // formerly selected button has WasSelected set to true.
                    radioButtonCur.WasSelected = (bool)oldValue;
                }
            }
        }
        public string Header
        {
            get => GetValue(HeaderProperty).ToString();
            set => SetValue(HeaderProperty, value);
        }
        public List<OdRadioButton> ListRadioButtons
        {
            get => (List<OdRadioButton>)GetValue(ListRadioButtonsProperty);
            set => SetValue(ListRadioButtonsProperty, value);
        }

        public RadioGroupSheet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This fires each button's IsSelected callback only where the value actually changes from
        /// true to false.
        /// </summary>
        public void DeselectAllButtons()
        {
            ListRadioButtons?.ForEach(x => x.IsSelected = false);
        }

        private static void HeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadioGroupSheet radioGroupCur = (RadioGroupSheet)bindable;
            radioGroupCur.Header = newValue.ToString();
        }

        private static void ListRadioButtonsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RadioGroupSheet radioGroupCur = (RadioGroupSheet)bindable;
            radioGroupCur.ListRadioButtons = (List<OdRadioButton>)newValue;
            // Without this wiring, ClickCommand could neither clear the other buttons nor reach
            // the group's validators.
            radioGroupCur.ListRadioButtons?.ForEach(x => x.Parent = radioGroupCur);
        }



    }
}
