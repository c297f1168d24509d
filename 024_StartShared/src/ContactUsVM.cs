/*
 * Backs a contact screen. It reports the app version in three parts, opens a website or dials a
 * phone number through the platform's URI handler, and closes the modal page it was shown in.
 */
using PritaVia.Base;
using RenneRen;
using System;
using WeldaNex;
using Xamarin.Forms;

namespace Start.Shared
{
    public class ContactUsVM : PritaVia.Base.ViewModelBase
    {
        public string AppVersion
        {
            get
            {
                var versionWithoutBuild = Injection.Resolve<IDeviceInfo>().GetVersion();
                // System.Version reports -1 for a part that was never set, and both the Version
                // constructor and ToString(3) reject that value, so each missing part is raised to
                // 0; a device version of 2.5 becomes 2.5.0.
                var version = new Version(versionWithoutBuild.Major, Math.Max(0, versionWithoutBuild.Minor), Math.Max(0, versionWithoutBuild.Build), Math.Max(0, versionWithoutBuild.Revision));
                return version.ToString(3);
            }
        }

        public override string Header => "Contact Us";

        public ContactUsVM() : base()
        {
            Help = "";
        }

        public IAsyncCommand<string> ClickWebsiteCommand
        {
            get
            {
                return SetCommand<string>(() => ClickWebsiteCommand, (url) =>
                {
                    Device.OpenUri(new Uri(url));
                });
            }
        }

        public IAsyncCommand<string> ClickPhoneCommand
        {
            get
            {
                return SetCommand<string>(() => ClickPhoneCommand, (phone) =>
                {
                    Device.OpenUri(new Uri("tel:" + phone));
                });
            }
        }

        public IAsyncCommand DismissCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => DismissCommand, async () =>
                {
                    await NavigationManager.Inst.PopModalAsync();
                });
            }
        }
    }
}
