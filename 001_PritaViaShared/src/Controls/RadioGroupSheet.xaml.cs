/*
 * Shows a header above a list of options that act as a single-choice radio group. Assigning the
 * option list gives each option a back reference to the sheet. An option's click command uses that
 * reference to clear every option, select the tapped one if it was not already selected, and then
 * re-run radio-group validation on the sheet's validated behaviors.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioGroupSheet : SheetViewBase
    {
        /// <summary>
        /// Changes are routed through HeaderPropertyChanged, which writes the new value back
        /// through the Header setter.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string),
            typeof(RadioGroupSheet), null, BindingMode.OneWay, null, HeaderPropertyChanged);

        public string Header
        {
            get => GetValue(HeaderProperty).ToString();
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Options are wired to the sheet only when a list is assigned through this property;
        /// adding items to an already assigned list fires no callback, so those items get no
        /// Parent.
        /// </summary>
        public static readonly BindableProperty ListRadioButtonsProperty = BindableProperty.Create(nameof(ListRadioButtons),
            typeof(List<OdRadioButton>), typeof(RadioGroupSheet), null, BindingMode.OneWay, null, ListRadioButtonsPropertyChanged);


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
        /// Each change goes through the IsSelected setter, so IsSelectedPropertyChanged stores
        /// every option's prior state in WasSelected; a null list does nothing.
        /// </summary>
        public void DeselectAllButtons()
        {
            ListRadioButtons?.ForEach(x => x.IsSelected = false );
        }

        #region Property Changed Methods

        private static void HeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RadioGroupSheet)bindable).Header = newValue.ToString();
        }

        /// <summary>
        /// Writing the new value back through the setter does not recurse, because SetValue with an
        /// unchanged value raises no second change.
        /// </summary>
        private static void ListRadioButtonsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioGroupCur = (RadioGroupSheet)bindable;
            radioGroupCur.ListRadioButtons = (List<OdRadioButton>)newValue;

            // Without a Parent, ExecuteClick neither clears the other options nor triggers
            // validation, so options would toggle independently.
            radioGroupCur.ListRadioButtons?.ForEach(x => x.Parent = radioGroupCur);
        }

        #endregion

        #region OdRadioButton Class

        public class OdRadioButton : ExtendedBindableObject
        {
            public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string),
                typeof(OdRadioButton), null, BindingMode.OneWay, null, NamePropertyChanged);

            public string Name
            {
                get => GetValue(NameProperty).ToString();
                set => SetValue(NameProperty, value);
            }

            public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool),
                typeof(OdRadioButton), null, BindingMode.OneWay, null, IsSelectedPropertyChanged);

            public bool IsSelected
            {
                get => (bool)GetValue(IsSelectedProperty);
                set => SetValue(IsSelectedProperty, value);
            }

            /// <summary>
            /// Holds the value IsSelected had before its last change, except after a
            /// click-selection, where ExecuteClick forces it to true.
            /// </summary>
            public bool WasSelected { get; set; }

            public RadioGroupSheet Parent;

            public IAsyncCommand ClickCommand => SetCommand(() => ClickCommand, ExecuteClick);

            private void ExecuteClick()
            {
                // Capture the prior state before deselecting, because DeselectAllButtons resets
                // IsSelected on every option; tapping an already selected
                // option therefore leaves every option cleared.
                var wasSelected = IsSelected;

                // Clearing every option first keeps at most one option selected.
                Parent?.DeselectAllButtons();

                if (!wasSelected)
                {
                    this.IsSelected = true;
                    // Setting IsSelected just above made the change handler store the old value,
                    // false, here; this line overwrites it with true.
                    this.WasSelected = true;
                }

                // Only behaviors that carry a RadioGroupValidator, have DoValidate set and whose
                // view is visible are re-validated, so the group's validation follows the new
                // selection.
                Parent?.GroupValidator?.ListBehaviorsInGroup?.Where(x => x.ListValidators.Any(y => y is RadioGroupValidator) && x.DoValidate && x.IsViewVisible)?.ToList()?.ForEach(x => x.Validate());
            }

            #region Property Changed Methods

            private static void NamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
            {
                ((OdRadioButton)bindable).Name = newValue.ToString();
            }

            /// <summary>
            /// For example, going from true to false sets IsSelected to false and WasSelected to
            /// true.
            /// </summary>
            private static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
            {
                var cur = bindable as OdRadioButton;

                if (cur != null)
                {
                    cur.IsSelected = (bool)newValue;
                    cur.WasSelected = (bool)oldValue;
                }
            }

            #endregion
        }

        #endregion
    }
}
