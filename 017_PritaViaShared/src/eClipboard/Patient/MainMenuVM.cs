/*
 * Builds the side-menu entries for the patient device and runs the chosen entry after its checks
 * pass. RefreshMenuItems rebuilds the whole list from the clinical login state and the session
 * flags, then assigns it to MenuItems in one step; PatientItems and ClinicalItems are filtered
 * from that list on every read. ItemSelectedCommand runs clinical validation for clinical entries,
 * then login validation as set by each entry's Tag. When no clinical user is logged in, it clears
 * the patient from the device for entries outside the patient flows. It then awaits the entry's
 * OnSelected and finally calls OnItemSelected.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Managers.Common;
using RenneRen.Extensions;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(13)]
    public class MainMenuVM : ViewModelBase
    {
        /// <summary>
        /// PatientItems and ClinicalItems have no backing store and are recomputed from this list,
        /// so they change only when a new list is assigned here.
        /// </summary>
        [ODBindableProperty(nameof(PatientItems), nameof(ClinicalItems))]
        public List<MenuItem> MenuItems { get => GetBindableProperty(() => MenuItems, new List<MenuItem>()); set => SetBindableProperty(() => MenuItems, value); }

        /// <summary>
        /// PatientItems and ClinicalItems split MenuItems between them; the login/clinical-home
        /// entry below has ShowInClinical set to false, so it falls into this list.
        /// </summary>
        public List<MenuItem> PatientItems => MenuItems.FindAll(x => !(x is MenuItemClinical) || !((MenuItemClinical)x).ShowInClinical);

        public List<MenuItem> ClinicalItems => MenuItems.FindAll(x => x is MenuItemClinical && ((MenuItemClinical)x).ShowInClinical);

        /// <summary>
        /// The getter always returns null, and the setter drops the value and only raises the
        /// change, so no selection is kept here; selections are handled through
        /// ItemSelectedCommand.
        /// </summary>
        public MenuItem SelectedItem
        {
            get
            {
                return null;
            }
            set { RaisePropertyChanged(() => SelectedItem); }
        }

        /// <summary>
        /// Called after an entry's OnSelected has finished; it may be null.
        /// </summary>
        public Action OnItemSelected;
        public bool IsClinicalShown { get => GetBindableProperty(() => IsClinicalShown, false); set => SetBindableProperty(() => IsClinicalShown, value); }

        public MainMenuVM()
        {
            RefreshMenuItems();
        }

        /// <summary>
        /// Called from the constructor, after the clinical entry is chosen, and after a failed
        /// clinical validation, so the first entry's title and icon follow the current login state.
        /// </summary>
        public void RefreshMenuItems()
        {
            // Read before the list is built because the first entry's title and icon depend on it.
            IsClinicalShown = Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false);

            var list = new List<MenuItem>();

            // A BYOD session skips this block, and the removal below also drops clinical entries,
            // so only Logout is left.
            if (PersistentProperties.IsByodSession == false)
            {
                // A clinical user who is logged in sees "home"; anyone else sees "login". With Tag
                // false, ValidateMenuItem skips the device login check. NeedsClinicalValidation
                // makes ItemSelectedCommand run ValidateClinical before OnSelected.
                list.Add(new MenuItemClinical()
                {
                    Title = IsClinicalShown ? MenuItemTitle.ClinicalHome.GetDescription() : MenuItemTitle.LoginClinical.GetDescription(),
                    IconSource = IsClinicalShown ? "PritaVia.Base.Resources.house_solid.svg" : "PritaVia.Base.Resources.right_to_bracket_solid.svg",
                    Tag = false,
                    OnSelected = async () =>
                    {
                        // Rebuilt after clinical validation succeeded, so this entry now reads as
                        // the clinical home.
                        RefreshMenuItems();
                        NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM()));
                    },
                    ShowInClinical = false,
                    NeedsClinicalValidation = true,
                });

                list.Add(new MenuItem()
                {
                    Title = MenuItemTitle.CheckIn.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.calendar_check_solid.svg",
                    Tag = false,
                    OnSelected = async () =>
                    {
                        // If the user declines the warning on the top view model, nothing is
                        // changed.
                        if (await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel("Attention", "Any progress on the current screen will be lost.\nWould you like to continue?") == false) return;

                        // Logout and clearing the patient run in the background with their
                        // exceptions swallowed, so the check-in page is shown at once; within that
                        // task, logout finishes before the patient is cleared.
                        TaskEx.FireAndForget(async () => {
                            await ODException.SwallowAnyException(async () =>
                            {
                                await Injection.Resolve<IUserOD>().Logout();
                                await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
                            });
                        });

                        NavigationManager.Inst.SetDetailPage(new CheckinPage());
                    }
                });

                list.Add(new MenuItem()
                {
                    Title = MenuItemTitle.TreatmentPlans.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.clipboard_list_solid.svg",
                    Tag = false,
                    OnSelected = async () =>
                    {
                        await ViewManager.TryGetScanView(eActionType.TreatmentPlans);
                    }
                });

                list.Add(new MenuItem()
                {
                    Title = MenuItemTitle.PaymentPlans.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.file_invoice_dollar_solid.svg",
                    Tag = false,
                    OnSelected = async () =>
                    {
                        await ViewManager.TryGetScanView(eActionType.PaymentPlans);
                    }
                });

                list.Add(new MenuItem()
                {
                    Title = MenuItemTitle.PatientPayment.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.credit_card_solid.svg",
                    Tag = false,
                    OnSelected = async () =>
                    {
                        await ViewManager.TryGetScanView(eActionType.PatientPayment);
                    }
                });

                // Tag true makes ValidateMenuItem require ValidateOdLogin to pass before the About
                // page is pushed.
                list.Add(new MenuItem()
                {
                    Title = MenuItemTitle.About.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.circle_info_solid.svg",
                    Tag = true,
                    OnSelected = async () =>
                    {
                        await NavigationManager.Inst.PushAsync(new AboutPage(), false);
                    }
                });

                list.Add(new MenuItem()
                {
                    Title = MenuItemTitle.Troubleshoot.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.screwdriver_wrench_solid.svg",
                    Tag = true,
                    OnSelected = async () =>
                    {
                        NavigationManager.Inst.SetDetailPage(new TroubleshootPage());
                    }
                });

                // Added only while a debugger is attached.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    list.Add(new MenuItem()
                    {
                        Title = MenuItemTitle.UiViewer.GetDescription(),
                        IconSource = "PritaVia.Base.Resources.circle_info_solid.svg",
                        Tag = false,
                        OnSelected = async () =>
                        {
                            NavigationManager.Inst.PushAsync(new UiViewerPage(), false);
                        }
                    });
                }
            }

            // Present in every session. Outside BYOD its Tag is true, so login validation is
            // required; in BYOD it is false, so logout proceeds without that check.
            list.Add(new MenuItem()
            {
                Title = MenuItemTitle.Logout.GetDescription(),
                IconSource = "PritaVia.Base.Resources.right_from_bracket_solid.svg",
                Tag = !PersistentProperties.IsByodSession,
                OnSelected = async () =>
                {
                    await LogoutEvents.Logout(this);
                }
            });

            //remove clinical pages if no clinical access (the ones which cannot be view without validation)
            if (PersistentProperties.HasEClipboardClinicalAccess == false || PersistentProperties.IsByodSession)
                list.RemoveAll(x => x is MenuItemClinical);

            // Assigning a new list, rather than changing the old one, is what makes the derived
            // lists pick up the change.
            MenuItems = list;
        }

        /// <summary>
        /// The short-circuit order matters: a null item stops first, clinical validation runs
        /// before login validation, and any failure returns before OnSelected runs.
        /// </summary>
        public IAsyncCommand<MenuItem> ItemSelectedCommand => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async (menuItem) => {

            if (menuItem is null
                    || (menuItem is MenuItemClinical && await ValidateClinicalMenuItem((MenuItemClinical)menuItem) == false)
                    || await ValidateMenuItem(menuItem) == false)
                return;

            // With no clinical user logged in, choosing About or Troubleshoot first clears the
            // patient from the device, while Check In, Treatment Plans, Payment Plans and Patient
            // Payment keep it; clearing errors are swallowed so the entry still runs.
            if (!Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false) 
                    && !menuItem.Title.In(
                        MenuItemTitle.TreatmentPlans.GetDescription(),
                        MenuItemTitle.CheckIn.GetDescription(),
                        MenuItemTitle.PaymentPlans.GetDescription(),
                        MenuItemTitle.PatientPayment.GetDescription()))
            {
                await ODException.SwallowAnyException(async () =>
                {
                    await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
                });
            }

            if (menuItem.OnSelected != null)
                await menuItem.OnSelected();

            if (OnItemSelected != null)
                OnItemSelected();
        });

        /// <summary>
        /// A bool Tag decides whether validation runs: true validates, false skips. A null or
        /// non-bool Tag keeps the default, so validation is required.
        /// </summary>
        private async Task<bool> ValidateMenuItem(MenuItem menuItem)
        {
            bool isValidationRequired = true;
            if (menuItem.Tag is bool isRequired)
                isValidationRequired = isRequired;

            if (isValidationRequired && await Injection.Resolve<IDeviceValidation>().ValidateOdLogin() == false)
                return false;
            return true;
        }

        /// <summary>
        /// Entries with NeedsClinicalValidation false pass at once. On failure it shows a toast and
        /// rebuilds the menu so the entry reflects the logged-out state, then returns false.
        /// </summary>
        private async Task<bool> ValidateClinicalMenuItem(MenuItemClinical menuItemClinical)
        {
            if (menuItemClinical.NeedsClinicalValidation && await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.LoginPatient) == false)
            {
                Injection.Resolve<IToast>().ShowToastError("Validation failed.");
                RefreshMenuItems();
                return false;
            }
            return true;
        }
    }
}
