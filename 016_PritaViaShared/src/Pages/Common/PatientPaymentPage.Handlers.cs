/*
 * Drives a patient statement page from the shared StatementSets.PatientCur state. The constructor
 * binds the page to that state, keeps a copy of its statement list as the default, and feeds the
 * row enumeration built from that copy to the list view. Button handlers open a payment entry,
 * open a popup that switches the current patient, and toggle the version caption.
 * CreateStatementItemView builds each collapsible row from small label factories and picks a
 * five-column or three-column header by device idiom. Colors, converters and templates are looked
 * up by key through GetResource, which checks page resources before application resources.
 */
using PritaVia.Base;
using PritaVia.Shared.Api;
using WeldaNex;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        /// <summary>
        /// Holds the copy taken at construction, which is the list passed to SetRowEnumerable.
        /// </summary>
        List<Statement> ListStatementDefault;

        public PatientPaymentPage()
        {
            InitializeComponent();
            // The refresh task is discarded, so the labels, binding and list copy below run
            // without waiting for it to finish.
            _ = StatementSets.PatientCur.DoRefreshAsync();
            StatementSets.PatientCur.SetLabels();
            BindingContext = StatementSets.PatientCur;
            ListStatementDefault = StatementSets.PatientCur.ListStatements.Copy();
            StatementSets.PatientCur.SetRowEnumerable(ListStatementDefault);
            // EnumRows is read only after SetRowEnumerable has been given the default list.
            ListViewStatements.ItemsSource = StatementSets.PatientCur.EnumRows;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void PayStatement_Clicked(object sender, EventArgs e)
        {
            // Opens a payment entry for the current patient's guarantor, and the Completed event
            // of the returned page is handled below.
            var x = xBrowserHelper.BrowserPushInput(new NumberPayment(
                StatementSets.PatientCur.Patient.Guarantor, 
                    StatementSets.PatientCur.DBM));
            x.Completed += (s, ea) =>
            {
                // Only an OK or IntentPay result goes back from the input; any other mode does
                // nothing here.
                if (ea.Mode == BasePage.PageResultMode.OK ||
                ea.Mode == BasePage.PageResultMode.IntentPay)
                {
                    xBrowserHelper.BrowserInputGoBack();
                    return;
                }
            };
        }

        private void BtnPatientFilter_Clicked(object sender, EventArgs e)
        {
            // The popup lists the family from ToPickFam, with the current patient passed as its
            // last argument. On a pick, the patient becomes the family member with the chosen
            // PatNum, and the filter entry shows that pick's label.
            xBrowserHelper.PushPopup(new xSelectionPopup(StatementSets.PatientCur.ToPickFam(), (iSelected) =>
            {
                StatementSets.PatientCur.Patient = StatementSets.PatientCur.Fam.GetPatient(iSelected.PatNum);
                EntryPatientFilter.Text = iSelected.LabelText;
            }, null, StatementSets.PatientCur.Patient));
        }

        private void BtnPracticeOrCol_Clicked(object sender, EventArgs e)
        {
            var practorcol = StatementSets.PatientCur.ListStatements.Copy();
            // The caption flips between the two version names on each click. In either branch,
            // ListStatements is reassigned from a copy of itself before OnAppearing runs again.
            if (BtnPracticeOrCol.Text == "Practice Version")
            {
                BtnPracticeOrCol.Text = "Collection Version";
                StatementSets.PatientCur.ListStatements = practorcol;         
            }
            else
            {
                BtnPracticeOrCol.Text = "Practice Version";
                practorcol = StatementSets.PatientCur.ListStatements.Copy();
            }
            StatementSets.PatientCur.ListStatements = practorcol;
            OnAppearing();
        }

        ODCollapsableView CreateStatementItemView()
        {
            // Phones get the shorter date converter, while tablets and desktops get the short one.
            string dateConverterKey = Device.Idiom == TargetIdiom.Phone ? "ToShorterDateConverter" : "ToShortDateConverter";

            // The tablet header has five equal columns for date, row type, name, pay method and
            // amount, with 15 units of right padding on the amount.
            var gridTablet = new Grid { Padding = new Thickness(15) };
            for (int i = 0; i < 5; i++)
                gridTablet.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridTablet.Children.Add(CreateDateLabel(dateConverterKey));
            gridTablet.Children.Add(CreateRowLabel(new Binding("RowType", converter: GetResource<IValueConverter>("EnumToDescriptionConverter")), 1));
            gridTablet.Children.Add(CreateRowLabel(new Binding("Name"), 2));
            gridTablet.Children.Add(CreateRowLabel(new Binding("PayMethod"), 3));
            gridTablet.Children.Add(CreateAmountLabel(15, 4));

            // The phone header has three equal columns for date, row type and amount, with only 5
            // units of right padding on the amount.
            var gridPhone = new Grid { Padding = new Thickness(0) };
            for (int i = 0; i < 3; i++)
                gridPhone.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridPhone.Children.Add(CreateDateLabel(dateConverterKey));
            gridPhone.Children.Add(CreateRowLabel(new Binding("RowType", converter: GetResource<IValueConverter>("EnumToDescriptionConverter")), 1));
            gridPhone.Children.Add(CreateAmountLabel(5, 2));

            // The desktop idiom reuses the tablet grid.
            var headerView = new OnIdiom<View> { Tablet = gridTablet, Phone = gridPhone, Desktop = gridTablet };

            var stackDetails = new StackLayout
            {
                BackgroundColor = GetResource<Color>("colorLight2"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = Device.Idiom == TargetIdiom.Phone ? new Thickness(0) : new Thickness(15)
            };
            var contentStatement = new ContentView { ControlTemplate = GetResource<ControlTemplate>("StatementRow") };
            // The statement template shows only when RowStatement is non-null, and the payment
            // template only when ListPaySplits has items. A row can therefore show either one,
            // both or neither.
            contentStatement.SetBinding(VisualElement.IsVisibleProperty, new Binding("RowStatement", converter: GetResource<IValueConverter>("ObjectIsNotNullConverter")));
            stackDetails.Children.Add(contentStatement);
            var contentPayment = new ContentView { ControlTemplate = GetResource<ControlTemplate>("PaymentRow") };
            contentPayment.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListPaySplits", converter: GetResource<IValueConverter>("EnumberableIsNotNullOrEmptyConverter")));
            stackDetails.Children.Add(contentPayment);

            var collapsableView = new ODCollapsableView();
            collapsableView.SetValue(ODCollapsableView.HeaderViewProperty, (View)headerView);
            collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty, stackDetails);
            return collapsableView;
        }

        Label CreateDateLabel(string converterKey)
        {
            var label = CreateRowLabel(new Binding("Date", converter: GetResource<IValueConverter>(converterKey)), 0);
            label.LineBreakMode = LineBreakMode.TailTruncation;
            return label;
        }

        Label CreateAmountLabel(double paddingRight, int column)
        {
            // Amt is formatted as currency in the current culture; for example, 12.5 becomes
            // $12.50 under en-US.
            var label = CreateRowLabel(new Binding("Amt", stringFormat: "{0:C}"), column);
            label.HorizontalTextAlignment = TextAlignment.End;
            label.Padding = new Thickness(0, 0, paddingRight, 0);
            return label;
        }

        /// <summary>
        /// Every row label starts bold, medium-sized and centered in the given grid column. The
        /// date and amount helpers then change truncation, alignment and padding.
        /// </summary>
        Label CreateRowLabel(BindingBase binding, int column)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResource<Color>("colorLabelDark")
            };
            label.SetBinding(Label.TextProperty, binding);
            Grid.SetColumn(label, column);
            return label;
        }

        T GetResource<T>(string key)
        {
            // A page resource wins over an application resource with the same key. A stored value
            // of a type other than T makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
