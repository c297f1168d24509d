/*
 * Builds the side menu for the eClipboard patient app and runs the action of whichever entry is
 * chosen. RefreshMenuItems runs from the constructor. It records whether a clinical user is logged
 * in, builds the whole item list and assigns it to MenuItems in one step. PatientItems and
 * ClinicalItems are filtered views of that list, and the attribute on MenuItems names both of
 * them. ItemSelectedCommand first checks the item's login requirement through ValidateMenuItem.
 * For entries outside the four patient-flow items it then clears the patient from the device, runs
 * the item's OnSelected and finally invokes OnItemSelected.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;
using Debugger = System.Diagnostics.Debugger;
using RenneRen;
using PritaVia.Shared.eClipboard.Clinical;

namespace PritaVia.Shared.eClipboard.Patient
{
  [XamPage(13, false)]
  public class MainMenuVM : ViewModelBase
  {
    /// <summary>
    /// Invoked only after a selected item's action has finished; it may be null and is then
    /// skipped.
    /// </summary>
    public Action OnItemSelected;

    /// <summary>
    /// All of the items that will be displayed in the side menu at the top level
    /// </summary>
    [ODBindableProperty(new[] { nameof(PatientItems), nameof(ClinicalItems) })]
    public List<MenuItem> MenuItems
    {
      get => GetBindableProperty(() => MenuItems, new List<MenuItem>());
      set => SetBindableProperty(() => MenuItems, value);
    }

    /// <summary>
    /// Keeps every item that is not a MenuItemClinical or has ShowInClinical false, which is the
    /// exact complement of ClinicalItems, so each item lands in exactly one of the two lists.
    /// </summary>
    public List<MenuItem> PatientItems => MenuItems.FindAll(x => !(x is MenuItemClinical) || !((MenuItemClinical)x).ShowInClinical);

    public List<MenuItem> ClinicalItems => MenuItems.FindAll(x => x is MenuItemClinical && ((MenuItemClinical)x).ShowInClinical);

    /// <summary>
    /// The currently selected MenuItem.
    /// </summary>
    public MenuItem SelectedItem
    {
      // The getter always returns null, so the binding never keeps a selection; the setter
      // discards the value and only raises the change notice.
      get => null;
      set => RaisePropertyChanged(() => SelectedItem);
    }

    public bool IsClinicalShown
    {
      get => GetBindableProperty(() => IsClinicalShown, false);
      set => SetBindableProperty(() => IsClinicalShown, value);
    }

    public MainMenuVM()
    {
      RefreshMenuItems();
    }


    public void RefreshMenuItems()
    {
      // Read on every refresh, so IsClinicalShown follows the login state at the time of the last
      // rebuild.
      IsClinicalShown = Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false);

      List<MenuItem> menuItems = new List<MenuItem>();

      // In a BYOD session this whole block is skipped, so the menu holds only the Logout entry.
      if (!PersistentProperties.IsByodSession)
      {
        menuItems.Add(new MenuItem
        {
          Title = MenuItemTitle.CheckIn.GetDescription(),
          IconSource = "PritaVia.Base.Resources.calendar_check_solid.svg",
          Tag = false,
          OnSelected =  async () => {
            // Cancelling the confirmation returns with no logout, no clearing and no page change.
            if (!await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel("Attention", "Any progress on the current screen will be lost.\nWould you like to continue?"))
            {
              return;
            }

            // Logout and clearing run fire-and-forget with their exceptions swallowed, so the
            // CheckinPage below is shown without waiting for them to finish.
            TaskEx.FireAndForget(async () => await ODException.SwallowAnyException(async () => {
              await Injection.Resolve<IUserOD>().Logout();

              await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
            }));
            NavigationManager.Inst.SetDetailPage(new CheckinPage());
          }
        });

        menuItems.Add(new MenuItem
        {
          Title = MenuItemTitle.TreatmentPlans.GetDescription(),
          IconSource = "PritaVia.Base.Resources.clipboard_list_solid.svg",
          Tag = false,
          OnSelected = async () => {
            await ViewManager.TryGetScanView(eActionType.TreatPlan);
          }
        });

        menuItems.Add(new MenuItem
        {
          Title = MenuItemTitle.PaymentPlans.GetDescription(),
          IconSource = "PritaVia.Base.Resources.file_invoice_dollar_solid.svg",
          Tag = false,
          OnSelected = async () => {
            await ViewManager.TryGetScanView(eActionType.PayPlan);
          }
        });

        menuItems.Add(new MenuItem
        {
          Title = MenuItemTitle.PatientPayment.GetDescription(),
          IconSource = "PritaVia.Base.Resources.credit_card_solid.svg",
          Tag = false,
          OnSelected = async () => {
            await ViewManager.TryGetScanView(eActionType.PatientPayment);
          }
        });

        menuItems.Add(new MenuItem
        {
          Title = MenuItemTitle.About.GetDescription(),
          IconSource = "PritaVia.Base.Resources.circle_info_solid.svg",
          Tag = true,
          OnSelected = async () => { await NavigationManager.Inst.PushAsync(new AboutPage(), false); }
        });

        menuItems.Add(new MenuItem
        {
          Title = MenuItemTitle.Troubleshoot.GetDescription(),
          IconSource = "PritaVia.Base.Resources.screwdriver_wrench_solid.svg",
          Tag = true,
          OnSelected = async () => { NavigationManager.Inst.SetDetailPage(new TroubleshootPage()); }
        });

        // The UiViewer entry exists only while a debugger is attached.
        if (Debugger.IsAttached)
        {
          menuItems.Add(new MenuItem { Title = MenuItemTitle.UiViewer.GetDescription(), IconSource = "PritaVia.Base.Resources.circle_info_solid.svg", Tag = false, OnSelected = async () => { NavigationManager.Inst.PushAsync(new UiViewerPage(), false); } });
        }
      }

      // Tag is true outside BYOD, so ValidateMenuItem requires a valid login before logging out;
      // in a BYOD session it is false and logout runs without that check.
      menuItems.Add(new MenuItem
      {
        Title = MenuItemTitle.Logout.GetDescription(),
        IconSource = "PritaVia.Base.Resources.right_from_bracket_solid.svg",
        Tag = !PersistentProperties.IsByodSession,
        OnSelected = async () => {
          await LogoutEvents.Logout(this, false, "");
        }
      });


      // Assigned once after the list is complete, so bindings never see a partly built menu.
      MenuItems = menuItems;
    }

    public IAsyncCommand<MenuItem> ItemSelectedCommand => SetCommandReentranceBlockAsync(
      () => ItemSelectedCommand,
      async (MenuItem menuItem) =>
      {
        // A null item or a failed login check ends here, skipping both the item's action and
        // OnItemSelected.
        if (menuItem == null || !await ValidateMenuItem(menuItem))
        {
          return;
        }

        // Entries are matched by their displayed title text. For About, Troubleshoot, UiViewer and
        // Logout the patient is cleared first, with errors swallowed. Check-in does its own
        // clearing inside its action.
        if (!menuItem.Title.In(MenuItemTitle.TreatmentPlans.GetDescription(), MenuItemTitle.CheckIn.GetDescription(),
          MenuItemTitle.PaymentPlans.GetDescription(), MenuItemTitle.PatientPayment.GetDescription()))
        {
          await ODException.SwallowAnyException(async () =>
          {
            await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
          });
        }

        if (menuItem.OnSelected != null)
        {
          await menuItem.OnSelected();
        }

        OnItemSelected?.Invoke();
      });

    /// <summary>
    /// Decides from Tag whether a login check is needed. Tag true requires ValidateOdLogin to
    /// succeed, and Tag false returns true with no check. A Tag that is not a bool, such as null,
    /// leaves validateLogin at true, so the login is still checked.
    /// </summary>
    async Task<bool> ValidateMenuItem(MenuItem menuItem)
    {
      bool menuTagBool = false;
      bool validateLogin = true;
      if (menuItem.Tag is bool)
      {
        menuTagBool = (bool)menuItem.Tag;
        validateLogin = menuTagBool;
      }
      if (validateLogin && !await Injection.Resolve<IDeviceValidation>().ValidateOdLogin())
      {
        return false;
      }
      return true;
    }

  }
}
