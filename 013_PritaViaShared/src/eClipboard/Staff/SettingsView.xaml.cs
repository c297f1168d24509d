/*
 * Builds a staff settings screen whose view only loads its compiled XAML, plus a view model that
 * fills its list with two menu entries, security and SMS. Each entry's Tag pairs a page type with
 * its view model type.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia;
using PritaVia.Base;
using WeldaNex;
using PritaVia.DTO;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsView : ContentViewBase
	{
		public SettingsView () 
        {
			InitializeComponent ();
		}
	}

    public class SettingsVM : ViewModelListBase<MenuItem>
    {
        public SettingsVM() : base()
        {
            // A new collection replaces any list the base constructor set, then security is added
            // before SMS.
            ListItems = new CustomObservableCollection<MenuItem>();
            // Title comes from the enum's description, and the icon is referenced by resource
            // path.
            ListItems.Add(
                new MenuItem
                {
                    Title = SettingsMenu.Security.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.security_96pt.png",
                    Tag = Tuple.Create(typeof(SecuritySettings), typeof(SecuritySettingsVM))
                });
            ListItems.Add(
                new MenuItem
                {
                    Title = SettingsMenu.SMS.GetDescription(),
                    IconSource = "PritaVia.Base.Resources.message_settings_96pt.png",
                    Tag = Tuple.Create(typeof(SmsSettings), typeof(SmsSettingsVM))
                });
        }


    }

}
