/*
 * Pairs a compiled XAML content view with a view model whose list holds two settings entries, each
 * titled from an enum description, given an embedded-resource icon path and tagged with a tuple of
 * two types.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Services.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsView : ContentViewBase
	{
		public SettingsView ()
		{
			// Loads the compiled XAML, so named controls stay null until this runs.
			InitializeComponent ();
		}
	}

	[XamPage()]
	public class SettingsVM : ViewModelListBase<MenuItem>
	{
		public SettingsVM () : base(){
			// A fresh collection is assigned before adding, so the list shows Security first, then
			// SMS.
			ListItems = new CustomObservableCollection<MenuItem> ();
			ListItems.Add(
				new MenuItem{
					Title = SettingsMenu.Security.GetDescription(),
					IconSource = "PritaVia.Base.Resources.security_96pt.png",
					Tag = new Tuple<System.Type, System.Type>(typeof(SecuritySettings), typeof(SecuritySettingsVM))
				}
			);
			ListItems.Add(
				new MenuItem{
					Title = SettingsMenu.SMS.GetDescription(),
					IconSource = "PritaVia.Base.Resources.message_settings_96pt.png",
					Tag = new Tuple<System.Type, System.Type>(typeof(SmsSettings), typeof(SmsSettingsVM))
				}
			);
		}

	}
}
