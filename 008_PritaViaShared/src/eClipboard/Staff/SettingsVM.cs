/*
 * Builds the staff settings menu as a list view model with a security entry and an SMS entry, each
 * titled from the SettingsMenu description, shown with an embedded image resource, and tagged with
 * its view type paired with its view-model type.
 */
using System;
using Xamarin.Forms;
using PritaVia.Base;
namespace PritaVia.Shared.eClipboard.Staff
{
    public class SettingsVM : ViewModelListBase<MenuItem>
    {
        #region Constructor
        public SettingsVM() : base()
        {
            ListItems = new CustomObservableCollection<MenuItem>();
            // Entries keep the order they are added, so security comes first and SMS second.
            ListItems.Add(new MenuItem()
            {
                Title = SettingsMenu.Security.GetDescription(),
                IconSource= "PritaVia.Base.Resources.security_96pt.png",
                Tag = new Tuple<Type, Type>(typeof(SecuritySettings), typeof(SecuritySettingsVM))
            });
            ListItems.Add(new MenuItem()
            {
                Title = SettingsMenu.SMS.GetDescription(),
                IconSource = "PritaVia.Base.Resources.message_settings_96pt.png",
                Tag = new Tuple<Type, Type>(typeof(SmsSettings), typeof(SmsSettingsVM))
            });
        }
        #endregion
    }
}
