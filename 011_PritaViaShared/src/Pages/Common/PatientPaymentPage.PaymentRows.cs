/*
 * Shows a patient's payment rows as expandable views and starts the payment flow. The constructor
 * can first take the payment-flow popup pages off the modal stack. The add-payment button pushes a
 * PatientPayment2Page, and the statement button hands off to MethodsCommonSelected.
 * CreatePaymentRowView builds each row. The row binds to the item's Date, RowType, Name,
 * PayMethod, Amt, RowStatement and ListPaySplits. Every resource it uses is looked up in the
 * page's resources first, then in the application's.
 */
using System;
using PritaVia.Base;
using WeldaNex;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        #region Properties

        /// <summary>
        /// Set only by the constructor and read only there.
        /// </summary>
        bool _bRefresh;

        #endregion

        #region Constructors

        public PatientPaymentPage(bool bRefresh = false)
        {
            _bRefresh = bRefresh;
            InitializeComponent();

            // When true, any PatientPayment2Page or PatientPayment3Page still on the modal stack
            // is removed, so this page is not left beneath them.
            if (_bRefresh)
            {
                // Matches are collected first and removed in a second loop, so the modal stack is
                // not changed while it is being enumerated.
                List<PopupPage> listRemove = new List<PopupPage>();
                foreach(var page in Navigation.ModalStack)
                {
                    // GetType equality matches these exact types only, so subclasses of them stay
                    // on the stack.
                    if (page.GetType() == typeof(PatientPayment2Page))
                        listRemove.Add(page as PatientPayment2Page);

                    if (page.GetType() == typeof(PatientPayment3Page))
                        listRemove.Add(page as PatientPayment3Page);
                }

                foreach(var page in listRemove)
                {
                    Navigation.RemoveModalPage(page);
                }
            }
        }

        #endregion

        #region Private Methods

        private void AddPaymentButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalPage(new PatientPayment2Page());
        }

        private void ViewPatientStatement_Clicked(object sender, EventArgs e)
        {
            MethodsCommonSelected.ViewPatientStatement();
        }

        #endregion

        #region Row Template

        /// <summary>Builds one expandable row: a header with date, type, name, method and amount, and a collapsed part with the statement or payment details.</summary>
        private View CreatePaymentRowView()
        {
            // Five equal star columns, one per header label; CreateHeaderLabel places each label
            // by its index from 0 to 4.
            Grid gridHeader = new Grid { Padding = new Thickness(15) };
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Label labelDate = CreateHeaderLabel(new Binding("Date", converter: (IValueConverter)GetResourceValue("ToShortDateConverter")), 0);
            labelDate.LineBreakMode = LineBreakMode.TailTruncation;
            gridHeader.Children.Add(labelDate);

            Label labelRowType = CreateHeaderLabel(new Binding("RowType", converter: (IValueConverter)GetResourceValue("EnumToDescriptionConverter")), 1);
            gridHeader.Children.Add(labelRowType);

            Label labelName = CreateHeaderLabel(new Binding("Name"), 2);
            gridHeader.Children.Add(labelName);

            Label labelPayMethod = CreateHeaderLabel(new Binding("PayMethod"), 3);
            gridHeader.Children.Add(labelPayMethod);

            // The "C" format uses the current culture, so under en-US an Amt of 12.5 shows as
            // "$12.50".
            Label labelAmount = CreateHeaderLabel(new Binding("Amt", stringFormat: "{0:C}"), 4);
            labelAmount.HorizontalTextAlignment = TextAlignment.End;
            // The right padding keeps the end-aligned amount clear of the row's edge.
            labelAmount.Padding = new Thickness(0, 0, 15, 0);
            gridHeader.Children.Add(labelAmount);

            StackLayout stackCollapsed = new StackLayout
            {
                BackgroundColor = (Color)GetResourceValue("colorLight2"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(15),
            };

            ContentView viewStatement = new ContentView { ControlTemplate = (ControlTemplate)GetResourceValue("StatementRow") };
            // Each detail view has its own visibility binding, so a row can show the statement
            // part, the payment part, both or neither.
            viewStatement.SetBinding(VisualElement.IsVisibleProperty, new Binding("RowStatement", converter: (IValueConverter)GetResourceValue("ObjectIsNotNullConverter")));
            stackCollapsed.Children.Add(viewStatement);

            ContentView viewPayment = new ContentView { ControlTemplate = (ControlTemplate)GetResourceValue("PaymentRow") };
            // Visibility follows ListPaySplits through the converter stored under this key.
            viewPayment.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListPaySplits", converter: (IValueConverter)GetResourceValue("EnumberableIsNotNullOrEmptyConverter")));
            stackCollapsed.Children.Add(viewPayment);

            // The header stays visible, and stackCollapsed is the part the collapsable view
            // expands and hides.
            ODCollapsableView collapsableView = new ODCollapsableView();
            collapsableView.SetValue(ODCollapsableView.HeaderViewProperty, gridHeader);
            collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty, stackCollapsed);
            return collapsableView;
        }

        private Label CreateHeaderLabel(BindingBase binding, int column)
        {
            Label label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)GetResourceValue("colorLabelDark"),
            };
            // The binding has no source, so it resolves against the label's inherited
            // BindingContext, which is the row's item.
            label.SetBinding(Label.TextProperty, binding);
            Grid.SetColumn(label, column);
            return label;
        }

        /// <summary>
        /// If neither dictionary has the key, TryGetValue leaves value null; callers that unbox it
        /// as a Color would then throw.
        /// </summary>
        private object GetResourceValue(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;

            Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }

        #endregion

    }

}
