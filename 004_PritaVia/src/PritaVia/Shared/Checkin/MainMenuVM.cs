/*
 * Side-menu view model offering Check-in, About and Logout. A selection re-checks the login and
 * clears the patient from the device in the background. It then either logs out or shows the
 * chosen page as detail and calls OnItemSelected.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin {
    public class MainMenuVM:ViewModelBase {
        public Action OnItemSelected;

		public List<MainMenuItem> MenuItems {
            get => GetBindableProperty(() => MenuItems, new List<MainMenuItem>());
            set => SetBindableProperty(()=>MenuItems ,value);
        }

		public MainMenuItem SelectedItem {
			// The getter always returns null and the setter raises a change, so the bound list
			// reads back no selection after each pick.
			get => null;
			set {
				TaskEx.FireAndForget(HandleSelectedItem(value));
				RaisePropertyChanged(()=>SelectedItem);
			}
		}

		public MainMenuVM() {
			MenuItems = new List<MainMenuItem> {
                new MainMenuItem {
                    Title = "Check-in",
                    IconSource = "PritaVia.Base.Resources.ic_checkin_128pt.png",
                    TargetType = typeof(CheckinPage),
                    IsLogout = false
                },new MainMenuItem {
					Title = "About",
					IconSource = "PritaVia.Base.Resources.ic_about_128pt.png",
					TargetType = typeof(AboutPage),
                    IsLogout = false
				},new MainMenuItem {
					Title = "Logout",
					IconSource = "PritaVia.Base.Resources.ic_logout_128pt.png",
                    IsLogout = true
				}
			};
		}

        /// <summary>
        /// Stops silently on a null item or when login validation fails; the clearing of the
        /// patient runs only after that check passes.
        /// </summary>
        public async Task HandleSelectedItem(MainMenuItem value) {
            if(value==null) {
                return;
            }
            if(!await Injection.Resolve<IDeviceValidation>().ValidateOdLogin()) {
                return;
            }
            TaskEx.FireAndForget(async () => {
				await ODException.SwallowAnyException(async () => {
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				});
			});
            if(value.IsLogout) {
                await LogoutEvents.Logout(this);
                return;
            }
			// TargetType must be a Page type with a parameterless constructor; the Logout entry
			// has none and returns before this line.
			NavigationManager.Inst.SetDetailPage((Xamarin.Forms.Page)Activator.CreateInstance(value.TargetType));
			OnItemSelected?.Invoke();
        }
    }
}
