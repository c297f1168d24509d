/*
 * Declares a compiled-XAML settings view and a view model whose list holds two menu items,
 * security and SMS.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using FFImageLoading.Forms;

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

  [XamPage(2, false)]
	public class SettingsVM : ViewModelListBase<MenuItem>
	{
		public SettingsVM()
		{
			// Each Tag is a Tuple of a view type and its matching view-model type, and each Title
			// comes from a SettingsMenu value's description.
			ListItems = new CustomObservableCollection<MenuItem>()
			{
        new MenuItem()
        {
          Title = SettingsMenu.Security.GetDescription(),
          IconSource = "PritaVia.Base.Resources.security_96pt.png",
          Tag = Tuple.Create(typeof(SecuritySettings), typeof(SecuritySettingsVM))
        },
        new MenuItem()
        {
          Title = SettingsMenu.SMS.GetDescription(),
          IconSource = "PritaVia.Base.Resources.message_settings_96pt.png",
          Tag = Tuple.Create(typeof(SmsSettings), typeof(SmsSettingsVM)),
        }
      };
		}
  }
}
