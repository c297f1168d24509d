/*
 * Builds the side menu's items once in the constructor and runs each selection through
 * ItemSelectedCommand. Outside a BYOD session the list holds check-in, treatment plan, payment
 * plan, patient payment, about and troubleshoot entries, plus a UI viewer when a debugger is
 * attached. Logout is added last in every session. Each item's Tag tells the command whether to
 * recheck the login first. After the item's action, the command calls OnItemSelected, which the
 * hosting page sets to close the menu.
 */
using PritaVia.Base;
using RenneRen;
using RenneRen.WebControllers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(XamPageType.MasterPage)]
    public class MainMenuVM : ViewModelBase
    {
        /// <summary>
        /// Invoked after every completed selection; when it is null the call is skipped.
        /// </summary>
        public Action OnItemSelected;


        public List<MenuItem> MenuItems
        {
            get => GetBindableProperty(() => MenuItems, new List<MenuItem>());
            set => SetBindableProperty(() => MenuItems, value);
        }

        /// <summary>
        /// The getter always returns null and the setter only raises a change, so the list keeps no
        /// selected row and the same item can be chosen again.
        /// </summary>
        public MenuItem SelectedItem
        {
            get => null;
            set => RaisePropertyChanged(() => SelectedItem);
        }

        public MainMenuVM()
        {
            List<MenuItem> menuItems = new List<MenuItem>();

            if (!PersistentProperties.IsByodSession)
            {
                
                menuItems.Add(new MenuItem
                {
                    Title = MenuItemTitle.CheckIn.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.ic_checkin_128pt.png",
                    Tag = false,
                    OnSelected = async () =>
                    {
                        // The question is asked through the top view model; declining leaves the
                        // current page untouched.
                        bool shouldReset = await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel("Attention", "Any progress on the current screen will be lost.\nWould you like to continue?");
                        if (!shouldReset)
                            return;// no action
                        // Clearing is fire-and-forget with errors swallowed, so the new check-in
                        // page opens without waiting for it.
                        TaskEx.FireAndForget(async () => await ODException.SwallowAnyException(async () => await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice()));
                        NavigationManager.Inst.SetDetailPage(new CheckinPage());
                    }
                });

                menuItems.Add(new MenuItem
                {
                    Title = MenuItemTitle.TreatmentPlans.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.ic_assignment_white_48.png",
                    Tag = false,
                    OnSelected = async () => await ViewManager.TryGetScanView(eActionType.TreatPlan)
                });

                menuItems.Add(new MenuItem
                {
                    Title = MenuItemTitle.PaymentPlans.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.payplan_white_48dp.png",
                    Tag = false,
                    OnSelected = async () => await ViewManager.TryGetScanView(eActionType.PayPlan)
                });

                menuItems.Add(new MenuItem
                {
                    Title = MenuItemTitle.PatientPayment.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.ic_payment_white.png",
                    Tag = false,
                    OnSelected = async () => await ViewManager.TryGetScanView(eActionType.PayPatient)
                });

                menuItems.Add(new MenuItem
                {
                    Title = MenuItemTitle.About.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.ic_about_128pt.png",
                    Tag = true,
                    OnSelected = async () =>
                    {
                        NavigationManager.Inst.SetDetailPage(new Common.AboutPage());
                    }
                });

                menuItems.Add(new MenuItem
                {
                    Title = MenuItemTitle.Troubleshoot.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.ic_troubleshoot_white.png",
                    Tag = true,
                    OnSelected = async () =>
                    {
                        NavigationManager.Inst.SetDetailPage(new Common.TroubleshootPage());
                    }
                });

                // The UI viewer entry exists only if a debugger is attached when the menu is
                // built.
                if (Debugger.IsAttached)
                {
                    menuItems.Add(new MenuItem
                    {
                        Title = MenuItemTitle.UiViewer.GetDescription(),
                        IconSource = "PritaVia.Base.Resources.ic_about_128pt.png",
                        Tag = false,
                        OnSelected = async () =>
                        {
                            NavigationManager.Inst.SetDetailPage(new Common.UiViewerPage());
                        }
                    });
                }

            }
            // at the bottom of the list, so app functions come first
            menuItems.Add(new MenuItem
            {
                Title = MenuItemTitle.Logout.GetDescription(),
                IconSource = "PritaVia.Base.Resources.ic_logout_128pt.png",
                Tag = !PersistentProperties.IsByodSession,
                OnSelected = async () => await LogoutEvents.Logout(this, false, "")
            });

            // The list is assigned once here; nothing adds items later.
            MenuItems = menuItems;
        }

        #region Commands

        /// <summary>
        /// Null selections are ignored. A Tag that is not a bool counts as true, so such items get
        /// the login check, and a failed check stops before the action runs and before the menu
        /// closes.
        /// </summary>
        public IAsyncCommand<MenuItem> ItemSelectedCommand => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async (MenuItem menuItem) =>
        {
            if (menuItem == null) return;
            // Double check the authorization state before allowing them to select a menu item.
            bool tag = true;
            if (menuItem.Tag is bool temp)
                tag = temp;
            if (tag && !await Injection.Resolve<IDeviceValidation>().ValidateOdLogin())
            {
                return;
            }
            // Selecting anything other than the four scan or check-in flows clears the device's
            // patient first. Check-in skips this step here and clears the patient in its own
            // handler after the user confirms.
            if (!menuItem.Title.In(MenuItemTitle.TreatmentPlans.GetDescription(),
                MenuItemTitle.CheckIn.GetDescription(),
                MenuItemTitle.PaymentPlans.GetDescription(),
                MenuItemTitle.PatientPayment.GetDescription()))
            {
                // Reset the patient from the view model when changing pages in the master detail.
                await ODException.SwallowAnyException(async () => await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice());
            }
            if (menuItem.OnSelected != null)
            {
                await menuItem.OnSelected();
            }
            // Runs only after the item's action has finished, so the menu closes last.
            OnItemSelected?.Invoke();
        });

        #endregion

    }
}
