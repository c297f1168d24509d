/*
 * Defines a settings view and its view model, which fills a list with two menu entries, each
 * tagged with a view type and its matching view-model type.
 */
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentViewBase
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }

    public class SettingsVM : ViewModelListBase<MenuItem>
    {
        public SettingsVM()
        {
            // The collection is created fresh here, so the entries added below are its only
            // contents and their order of adding is their order in the list.
            ListItems = new CustomObservableCollection<MenuItem>();

            // Tag pairs the view type first and the view-model type second; the title comes from
            // the enum value's description.
            ListItems.Add(new MenuItem
            {
                Title = SettingsMenu.Security.GetDescription(),
                IconSource = "PritaVia.Base.Resources.security_96pt.png",
                Tag = Tuple.Create(typeof(SecuritySettings), typeof(SecuritySettingsVM))
            });

            // The SMS entry follows the same pattern as the Security entry.
            ListItems.Add(new MenuItem
            {
                Title = SettingsMenu.SMS.GetDescription(),
                IconSource = "PritaVia.Base.Resources.message_settings_96pt.png",
                Tag = Tuple.Create(typeof(SmsSettings), typeof(SmsSettingsVM))
            });
        }
    }
}
