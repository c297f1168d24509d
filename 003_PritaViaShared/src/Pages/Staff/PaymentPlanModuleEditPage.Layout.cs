/*
 * Builds the staff payment-plan edit screen in code: a Save toolbar item and a scrolling vertical
 * stack of labelled inputs, each bound to properties and commands of PaymentPlanModuleEditVM,
 * which must be the page's BindingContext for the bindings to resolve. Most inputs get a data
 * trigger that disables them while the view model's IsFullLock is true. The down payment, APR and
 * number-of-payments entries call the view model's RefreshAction once they lose focus, so
 * recalculation runs after an edit ends.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldaNex;
using PritaVia.Base;
using RenneRen;
using Plugin.Media.Abstractions;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class PaymentPlanModuleEditPage : PageBase
    {
        /// <summary>
        /// Creates every control and then assigns the page's Content, so calling it again replaces
        /// all earlier controls and their bindings.
        /// </summary>
        private void BuildContent()
        {
            ToolbarItem toolbarItemSave = new ToolbarItem { Text = "Save" };
            // Paths written with nameof are checked against the view model at compile time, while
            // string paths such as "PaymentPlanTerms.DateAgreement" are only resolved at run time.
            toolbarItemSave.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, nameof(PaymentPlanModuleEditVM.SavePayPlan_Command));
            ToolbarItems.Add(toolbarItemSave);

            Button buttonManageProduction = new Button { Text = "Manage Production" };
            buttonManageProduction.SetBinding(Button.CommandProperty, nameof(PaymentPlanModuleEditVM.ManageProduction_Command));

            DatePicker datePickerAgreement = new DatePicker();
            AddLockTrigger(datePickerAgreement);
            // TwoWay writes the picked date back into the view model's PaymentPlanTerms object.
            datePickerAgreement.SetBinding(DatePicker.DateProperty, "PaymentPlanTerms.DateAgreement", BindingMode.TwoWay);

            DatePicker datePickerFirstPayment = new DatePicker();
            AddLockTrigger(datePickerFirstPayment);
            datePickerFirstPayment.SetBinding(DatePicker.DateProperty, "PaymentPlanTerms.DateFirstPayment", BindingMode.TwoWay);

            Picker pickerCategory = new Picker();
            AddLockTrigger(pickerCategory);
            // SelectedCategory holds an index into PlanCategories, not the item itself; a Picker
            // reports -1 when nothing is selected.
            pickerCategory.SetBinding(Picker.SelectedIndexProperty, nameof(PaymentPlanModuleEditVM.SelectedCategory), BindingMode.TwoWay);
            pickerCategory.SetBinding(Picker.ItemsSourceProperty, nameof(PaymentPlanModuleEditVM.PlanCategories));

            Button buttonGuarantor = new Button();
            AddLockTrigger(buttonGuarantor);
            buttonGuarantor.SetBinding(Button.CommandProperty, nameof(PaymentPlanModuleEditVM.SelectGuarantor_Command));
            // The button's caption is the guarantor name, so the control both shows and changes
            // the guarantor.
            buttonGuarantor.SetBinding(Button.TextProperty, "PaymentPlanTerms.GuarantorName");

            Entry entryDownPayment = new Entry { Keyboard = Keyboard.Numeric };
            entryDownPayment.SetBinding(Entry.TextProperty, "PaymentPlanTerms.DownPayment", BindingMode.TwoWay);
            // Each text change is written through the binding, but the refresh runs only when
            // focus leaves the entry.
            entryDownPayment.Unfocused += (sender, e) => InvokeRefresh();

            Entry entryApr = new Entry { Keyboard = Keyboard.Numeric };
            // APR has no lock trigger; its enabled state follows only IsPlanNew.
            entryApr.SetBinding(VisualElement.IsEnabledProperty, nameof(PaymentPlanModuleEditVM.IsPlanNew));
            entryApr.SetBinding(Entry.TextProperty, "PaymentPlanTerms.APR", BindingMode.TwoWay);
            entryApr.Unfocused += (sender, e) => InvokeRefresh();

            DatePicker datePickerInterestStart = new DatePicker();
            AddLockTrigger(datePickerInterestStart);
            datePickerInterestStart.SetBinding(DatePicker.DateProperty, "PaymentPlanTerms.DateInterestStart", BindingMode.TwoWay);

            Label labelLock = new Label();
            labelLock.SetBinding(Label.TextProperty, nameof(PaymentPlanModuleEditVM.LockText));
            CheckBox checkBoxLocking = new CheckBox();
            checkBoxLocking.SetBinding(CheckBox.IsCheckedProperty, "PaymentPlanTerms.IsLocking", BindingMode.TwoWay);
            Button buttonLock = new Button { Text = "Lock" };
            buttonLock.SetBinding(Button.CommandProperty, nameof(PaymentPlanModuleEditVM.LockPlan_Command));
            StackLayout stackLock = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { checkBoxLocking, labelLock, buttonLock }
            };
            // The trigger is attached to the whole row rather than to the checkbox, label and
            // button one by one.
            AddLockTrigger(stackLock);

            Picker pickerFrequency = new Picker();
            pickerFrequency.SetBinding(Picker.SelectedIndexProperty, nameof(PaymentPlanModuleEditVM.SelectedFrequency), BindingMode.TwoWay);
            pickerFrequency.SetBinding(Picker.ItemsSourceProperty, nameof(PaymentPlanModuleEditVM.ChargeFrequencies));
            AddLockTrigger(pickerFrequency);

            Entry entryNumberOfPayments = new Entry { Keyboard = Keyboard.Numeric };
            // This path reads from PaymentPlan, while the neighbouring fields bind into
            // PaymentPlanTerms.
            entryNumberOfPayments.SetBinding(Entry.TextProperty, "PaymentPlan.NumberOfPayments", BindingMode.TwoWay);
            entryNumberOfPayments.Unfocused += (sender, e) => InvokeRefresh();

            Entry entryPeriodPayment = new Entry { Keyboard = Keyboard.Numeric };
            AddLockTrigger(entryPeriodPayment);
            entryPeriodPayment.SetBinding(Entry.TextProperty, "PaymentPlanTerms.PeriodPayment", BindingMode.TwoWay);

            CheckBox checkBoxChargeTxPlanned = new CheckBox();
            AddLockTrigger(checkBoxChargeTxPlanned);
            checkBoxChargeTxPlanned.SetBinding(CheckBox.IsCheckedProperty, nameof(PaymentPlanModuleEditVM.DoChargeTxPlanned), BindingMode.TwoWay);

            // Every row wraps a fresh result of LoadDataTemplate in a ViewCell; the cast throws if
            // that result is not a View. HasUnevenRows lets each row take its own height.
            ListView listViewProduction = new ListView { HasUnevenRows = true, ItemTemplate = new DataTemplate(() => new ViewCell { View = (View)LoadDataTemplate() }) };
            AddLockTrigger(listViewProduction);
            // ItemsView<Cell>.ItemsSourceProperty is the property that ListView uses for its
            // items.
            listViewProduction.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(PaymentPlanModuleEditVM.ListPayPlanProductionEntries));

            // Children appear top to bottom in the order listed, each label directly above its
            // control.
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        buttonManageProduction,
                        new Label { Text = "Date of Agreement" },
                        datePickerAgreement,
                        new Label { Text = "Date of First Payment" },
                        datePickerFirstPayment,
                        new Label { Text = "Category" },
                        pickerCategory,
                        new Label { Text = "Guarantor" },
                        buttonGuarantor,
                        new Label { Text = "Down Payment" },
                        entryDownPayment,
                        new Label { Text = "APR" },
                        entryApr,
                        new Label { Text = "Interest Start Date" },
                        datePickerInterestStart,
                        stackLock,
                        new Label { Text = "Charge Frequency" },
                        pickerFrequency,
                        new Label { Text = "Number of Payments" },
                        entryNumberOfPayments,
                        new Label { Text = "Payment Amount" },
                        entryPeriodPayment,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { checkBoxChargeTxPlanned, new Label { Text = "Charge planned treatment" } }
                        },
                        listViewProduction
                    }
                }
            };
        }

        /// <summary>
        /// Does nothing when the BindingContext is not a PaymentPlanModuleEditVM or when
        /// RefreshAction is unset; otherwise it passes true to the action.
        /// </summary>
        private void InvokeRefresh()
        {
            (BindingContext as PaymentPlanModuleEditVM)?.RefreshAction?.Invoke(true);
        }

        /// <summary>
        /// The trigger's binding resolves against the element's inherited BindingContext.
        /// DataTrigger needs the element's concrete type, so GetType() is passed rather than
        /// VisualElement.
        /// </summary>
        private static void AddLockTrigger(VisualElement element)
        {
            // While IsFullLock equals true the setter forces IsEnabled to false. When it changes
            // back, the trigger's setter is undone: a date picker disabled under the lock is
            // re-enabled.
            element.Triggers.Add(new DataTrigger(element.GetType())
            {
                Binding = new Binding(nameof(PaymentPlanModuleEditVM.IsFullLock)),
                Value = true,
                Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = false } }
            });
        }
    }
}
