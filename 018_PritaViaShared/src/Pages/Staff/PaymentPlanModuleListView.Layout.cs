/*
 * Builds in code a payment plan list with a show-closed toggle, a new-plan button and per-row sign
 * buttons, all bound by name to PaymentPlanModuleListVM members.
 */
using PritaVia.Base;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

using PritaVia.Base.Dialogs;
using PritaVia.Shared.Dialogs.Patient;
using PritaVia.Shared.Pages.Patient;
using WeldaNex.RenbeDex;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanModuleListView : ContentViewBase
    {
        /// <summary>
        /// Refers to this view, so row templates can bind to the page's context.
        /// </summary>
        private ContentViewBase _paymentPlanList;
        private ODListView ListView;

        public PaymentPlanModuleListView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _paymentPlanList = this;

            //Toggles whether closed payment plans are included in the list.
            var showClosedLabel = new Label
            {
                Text = "Show Closed",
                VerticalOptions = LayoutOptions.Center
            };
            var showClosedSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.Center
            };
            showClosedSwitch.SetBinding(Switch.IsToggledProperty, nameof(PaymentPlanModuleListVM.ShowClosed));
            var showClosedLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { showClosedLabel, showClosedSwitch }
            };
            var showClosedTap = new TapGestureRecognizer();
            showClosedTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PaymentPlanModuleListVM.ShowClosedToggle_Command));
            showClosedLayout.GestureRecognizers.Add(showClosedTap);

            var newPaymentPlanButton = new Button
            {
                Text = "New Payment Plan",
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            newPaymentPlanButton.SetBinding(Button.CommandProperty, nameof(PaymentPlanModuleListVM.NewPaymentPlan_Command));

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { showClosedLayout, newPaymentPlanButton }
            };

            ListView = new ODListView();
            ListView.SetBinding(Xamarin.Forms.ListView.ItemsSourceProperty, nameof(PaymentPlanModuleListVM.ListItems));
            ListView.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, nameof(PaymentPlanModuleListVM.SelectedItem));
            ListView.ItemTemplate = new DataTemplate(() =>
            {
                var itemLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                itemLabel.SetBinding(Label.TextProperty, ".");
                var signButton = new Button
                {
                    Text = "Sign",
                    HorizontalOptions = LayoutOptions.End
                };
                //The sign command lives on the page's view model, not on the row item.
                signButton.SetBinding(Button.CommandProperty, new Binding("BindingContext." + nameof(PaymentPlanModuleListVM.SignPaymentPlan_Command), source: _paymentPlanList));
                signButton.SetBinding(Button.CommandParameterProperty, ".");
                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { itemLabel, signButton }
                };
                return new ViewCell { View = rowLayout };
            });

            Content = new StackLayout
            {
                Children = { headerLayout, ListView }
            };
        }
    }
}
