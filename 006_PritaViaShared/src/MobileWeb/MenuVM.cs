/*
 * Builds the side menu for the mobile web app. It is a view model that exposes the logged-in
 * user's display name, the current clinic's abbreviation and a list of menu entries, each carrying
 * its own async action. The constructor fills that list in a fixed order, and adds a clinic
 * switcher only when clinics are enabled and more than one is available. The view binds to
 * ItemSelectedCommand, which awaits the chosen entry's action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using PritaVia.Base;
using RenneRen;
using MWLoginVM = PritaVia.Shared.eClipboard.Staff.MWLoginVM;

namespace PritaVia.Shared.MobileWeb
{
    public class MenuVM : ViewModelBase
    {
        public string NameLoggedInUser
        {
            get { return CacheManager.Inst.MobileCacheX.UserCur.DisplayName; }
        }

        public string ClinicName
        {
            get
            {
                // When no cached clinic matches the preferred ClinicNum, the default object passed
                // here supplies the abbreviation "Clinic Not Found".
                return CacheManager.Inst.ClinicCache.GetOneByPK(PreferenceXamCache.Inst.ClinicNum, false, new ClinicX() { Abbr = "Clinic Not Found" }).Abbr;
            }
        }

        public List<MenuItem> ListMenuItems
        {
            get => GetBindableProperty<List<MenuItem>>(() => ListMenuItems, new List<MenuItem>());
            set => SetBindableProperty(() => ListMenuItems, value);
        }

        #region Binding Props

        public MenuItem SelectedMenuItem
        {
            get
            {
                // Always reads as null, and the setter stores nothing but only raises a change
                // notification, so any value the view assigns is discarded.
                return null;
            }

            set
            {
               RaisePropertyChanged(() => SelectedMenuItem);
            }
        }

        #endregion

        public MenuVM()
        {
            ListMenuItems.Add(new MenuItem()
            {
                Title = "Pharmacies",
                IconSource = "PritaVia.Base.Resources.pharmacy_96pt.png",
                OnSelected = async () =>
                {
                    await NavigationManager.Inst.PushAsync(ViewManager.PharmaciesVC.GetPrimaryPage());
                }
            });
            ListMenuItems.Add(new MenuItem()
            {
                Title = "Settings",
                IconSource = "PritaVia.Base.Resources.settings_96pt.png",
                OnSelected = async () =>
                {
                    await NavigationManager.Inst.PushAsync(ViewManager.SettingsVC.GetPrimaryPage());
                }
            });
            if (CacheManager.Inst.MobileCacheX.HasClinicsEnabled)
            {
                // Switch Clinic is only offered when at least two clinics are available, since
                // with one there is nothing to switch to.
                if (CacheManager.Inst.MobileCacheX.ListAvailableClinicNums.Count > 1)
                {
                    ListMenuItems.Add(new MenuItem()
                    {
                        Title = "Switch Clinic",
                        IconSource = "PritaVia.Base.Resources.clinic_96pt.png",

                        OnSelected = async () =>
                        {
                            // Clinic number 0 is left out of the choices even if it appears in the
                            // available list.
                            List<ClinicX> ListClinics = CacheManager.Inst.ClinicCache.GetWhere(x => CacheManager.Inst.MobileCacheX.ListAvailableClinicNums.Contains(x.ClinicNum) && x.ClinicNum != 0);
                            ActionSheetResult<ClinicX> actionResult = await DisplayActionSheet("Select Clinic", ListClinics, (clinic) => { return clinic.Desc; }, null, "Cancel");
                            // Cancelling or deleting from the action sheet leaves the current
                            // clinic unchanged.
                            if (actionResult.IsCancelled || actionResult.IsDeleted)
                            {
                                return;
                            }
                            // Picking the clinic already in use returns without calling
                            // SwitchClinics.
                            if (actionResult.Tag.ClinicNum == PreferenceXamCache.Inst.ClinicNum)
                            {
                                return;
                            }

                            await MWLoginVM.SwitchClinics(actionResult.Tag.ClinicNum, this);
                        }
                    });
                }
               
            }
            ListMenuItems.Add(new MenuItem()
            {
                Title = "Switch User",
                IconSource = "PritaVia.Base.Resources.switch_user_96pt.png",

                OnSelected = async () =>
                {
                    // Same call as the Logout entry below except for the extra true argument,
                    // which is the only difference between the two entries.
                    await LogoutEvents.Logout(this, true);
                }
            });
            ListMenuItems.Add(new MenuItem()
            {
                Title = "Logout",
                IconSource = "PritaVia.Base.Resources.ic_logout_black_128pt.png",

                OnSelected = async () =>
                {
                    await LogoutEvents.Logout(this);
                }
            });
        }

        public IAsyncCommand<MenuItem> ItemSelectedCommand => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async (menuItem) =>
        {
            // A null item or an entry without an action is ignored rather than throwing.
            if(menuItem?.OnSelected == null)
            {
                return;
            }
            await menuItem.OnSelected();
        });
    }
}
