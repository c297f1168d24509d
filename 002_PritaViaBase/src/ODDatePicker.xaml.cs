/*
 * Exposes one bindable Date over two inner date pickers and keeps all three in step. A pick on
 * either inner picker sets Date and then runs DateSelectedCommand. Setting Date from a binding
 * pushes the value into both inner pickers through OnDateChanged. Equality checks on each side
 * stop these updates from echoing back and forth.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODDatePicker : ContentViewBase
    {
        #region Bindables
        public static BindableProperty DateSelectedCommandProperty =
            BindableProperty.Create(nameof(DateSelectedCommand), typeof(ICommand), typeof(ODDatePicker));

        /// <summary>
        /// Defaults to today and binds two-way, so a date picked in the control flows back to the
        /// bound source.
        /// </summary>
        public static BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(System.DateTime), typeof(ODDatePicker),
                System.DateTime.Today, BindingMode.TwoWay, propertyChanged: OnDateChanged);
        #endregion

        #region Properties
        public ICommand DateSelectedCommand
        {
            get { return (ICommand)GetValue(DateSelectedCommandProperty); }
            set { SetValue(DateSelectedCommandProperty, value); }
        }

        public System.DateTime Date
        {
            get { return (System.DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public bool IsAlternateDatePicker
        {
            get { return true; }
        }
        #endregion

        #region Constructors
        public ODDatePicker()
        {
            InitializeComponent();

            // Both datepickers are present and one has visibility turned off, so add events on both
            _normalDatePicker.DateSelected += DateSelected;
            _altDatePicker.DateSelected += DateSelected;
        }
        #endregion

        #region Date Events / Bindable Helpers
        void DateSelected(object sender, DateChangedEventArgs e)
        {
            // This skips the echo that happens when OnDateChanged writes to an inner picker,
            // because by then Date already equals the new date.
            if (e.OldDate != e.NewDate && Date != e.NewDate)
            {
                Date = e.NewDate;
                // This runs only after Date is updated, and the command receives the full
                // DateChangedEventArgs.
                DateSelectedCommand?.Execute(e);
            }
        }

        static void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ODDatePicker odDatePicker) || !(newValue is System.DateTime date))
                return;

            // Writing only when the date differs avoids redundant writes, and each write could
            // raise DateSelected on that picker.
            if (odDatePicker._normalDatePicker.Date != date)
            {
                odDatePicker._normalDatePicker.Date = date;
            }

            if (odDatePicker._altDatePicker.Date != date)
            {
                odDatePicker._altDatePicker.Date = date;
            }
        }
        #endregion
    }
}
