/*
 * Keeps a patient's prescription list as a bindable collection on the view and reacts when a new
 * list is assigned. Callers pass a patient and its prescriptions to PatCurCur, which stores the
 * patient and sets RxList. Setting RxList goes through the bindable property, whose change handler
 * looks up renewal requests for the patient of the first prescription. CreateRxItemTemplate builds
 * the row layout for one prescription, and GetStaticResource supplies its colors and converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using FFImageLoading.Forms;
using System.Collections.ObjectModel;
using PritaVia.Base;
using ODxProxy.DentBusiness;
using ODxProxy;
using WeldaNex;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientView : ContentViewBase
    {
       
        /// <summary>
        /// The callback runs when a new value is set through SetValue, so assigning RxList in code
        /// or by binding both reach m_RxListPropertyChanged; the default collection given here does
        /// not trigger it.
        /// </summary>
        public static BindableProperty RxListProperty = BindableProperty.Create(nameof(RxList), typeof(ObservableCollection<Rx>), typeof(PatientView), new ObservableCollection<Rx>(), propertyChanged: m_RxListPropertyChanged);
        
        public ObservableCollection<Rx> RxList
        {
            get
            {
                return (ObservableCollection<Rx>)GetValue(RxListProperty);
            }
            set
            {
                SetValue(RxListProperty, value);
            }
        }

       


        /// <summary>
        /// Only PatCurCur sets this; it holds the patient whose prescriptions were passed in with
        /// it.
        /// </summary>
        PatientProxy PatCur;
        
        
        public PatientView()
        {
            // InitializeComponent runs first so the XAML-defined elements exist before
            // ResetControls is called.
            InitializeComponent();
            ResetControls();

        }
 
        static void m_RxListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable != null)
            {
                PatientView patientView = ((PatientView)bindable);
                // The handler reads the list back from the view rather than from newValue; by now
                // the property already holds the new value, so both refer to the same collection.
                Rx firstRx = patientView.RxList?.FirstOrDefault();
                // A null or empty list ends here, so no lookup is made without a patient number.
                if (firstRx == null)
                {
                    return;
                }
                // Only the first prescription's PatNum is used, so the lookup follows whichever
                // patient the first item belongs to.
                ObservableCollection<RenewalRequestsProxy> tempCollection = RenewalRequestsProxy.GetByPatNum(firstRx.PatNum);
                foreach (RenewalRequestsProxy item in tempCollection)
                {
                    // Each request starts a fresh note with one line per field: entry date,
                    // medication name, diagnosis and renewal type.
                    string progNotes = String.Empty;
                    progNotes += $"Date Request Made: {item.DateRenewalEntry}\n";
                    progNotes += $"Medication {item.MedName}\n";
                    progNotes += $"Dx Treating:: {item.MedDx}\n";
                    progNotes += $"Request Followup?: {item.RenewalType}\n";
                }
            }
        }
       
     
        public async void PatCurCur(PatientProxy patientProxy, IEnumerable<Rx> rxList)
        {
            PatCur = patientProxy;
            // rxList must really be an ObservableCollection<Rx>; any other IEnumerable makes this
            // cast throw InvalidCastException.
            RxList = (ObservableCollection<Rx>)rxList;
        }

        DataTemplate CreateRxItemTemplate()
        {
            // The factory lambda runs once for each row created, so every row gets its own grid
            // and labels bound to that row's Rx.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Column 0 is fixed at 125 units for the date; column 1 takes all remaining width
                // for the drug text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                double fontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                Label dateLabel = new Label
                {
                    FontSize = fontSize,
                    TextColor = (Color)GetStaticResource("colorLabelDark"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding("RxDateStart", converter: (IValueConverter)GetStaticResource("ToShortDateConverter")));
                Grid.SetRow(dateLabel, 0);
                Grid.SetColumn(dateLabel, 0);
                grid.Children.Add(dateLabel);

                Label drugLabel = new Label
                {
                    FontSize = fontSize,
                    TextColor = (Color)GetStaticResource("colorLabelDark"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(drugLabel, 0);
                Grid.SetColumn(drugLabel, 1);
                // The drug label shows DrugName, a literal comma and space, then DispenseAmount,
                // e.g. "Amoxicillin, 21".
                FormattedString formattedText = new FormattedString();
                Span drugNameSpan = new Span { TextColor = (Color)GetStaticResource("colorLabelDark") };
                drugNameSpan.SetBinding(Span.TextProperty, new Binding("DrugName"));
                formattedText.Spans.Add(drugNameSpan);
                formattedText.Spans.Add(new Span { Text = ", ", TextColor = (Color)GetStaticResource("colorLabelDark") });
                Span amountSpan = new Span { TextColor = (Color)GetStaticResource("colorLabelDark") };
                amountSpan.SetBinding(Span.TextProperty, new Binding("DispenseAmount"));
                formattedText.Spans.Add(amountSpan);
                drugLabel.FormattedText = formattedText;
                grid.Children.Add(drugLabel);

                return grid;
            });
        }

        object GetStaticResource(string key)
        {
            // The view's own resources take precedence; lookup falls through to
            // Application.Current.Resources only when the view has none or lacks the key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
        
    }
}
