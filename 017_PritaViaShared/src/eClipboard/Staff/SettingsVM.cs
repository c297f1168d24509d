/*
 * Builds the two-entry settings menu, Security and SMS. Each MenuItem takes its title from the
 * enum's Description attribute. Its Tag is a tuple with the page type first and the view model
 * type second, which is the order SettingsSecondaryVM's SelectedItem setter uses to create both.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    /// <summary>
    /// The Description text, not the member name, becomes the menu title shown to the user.
    /// </summary>
    public enum SettingsMenu
    {
        [System.ComponentModel.Description("Security")]
        Security,
        [System.ComponentModel.Description("SMS")]
        SMS
    }

    [XamPage(2, false)]
    public class SettingsVM : ViewModelListBase<MenuItem>
    {
        public SettingsVM() : base()
        {
            ListItems = new CustomObservableCollection<MenuItem>();
            ListItems.Add(new MenuItem()
            {
                Title = EnumExtensions.GetDescription(SettingsMenu.Security),
                IconSource = "PritaVia.Base.Resources.lock_solid.svg",
                Tag = new Tuple<Type, Type>(typeof(SecuritySettings), typeof(SecuritySettingsVM))
            });

            ListItems.Add(new MenuItem()
            {
                Title = EnumExtensions.GetDescription(SettingsMenu.SMS),
                IconSource = "PritaVia.Base.Resources.message_regular.svg",
                Tag = new Tuple<Type, Type>(typeof(SmsSettings), typeof(SmsSettingsVM))
            });
        }
    }
}
