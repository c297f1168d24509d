/*
 * A settings view binds two toggles to a view model that holds no state of its own: each property
 * reads and writes the shared PreferenceXamCache.Inst directly.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSettings : ContentViewBase
    {
        public SmsSettings()
        {
            InitializeComponent();

            // Each view gets a new view model, but every instance shares the same cached values.
            BindingContext = new SmsSettingsVM();
        }
    }

    public class SmsSettingsVM : ViewModelBase
    {
        public bool DoFilterAutomatedMessages
        {
            get => PreferenceXamCache.Inst.DoFilterAutomatedMessages;
            set
            {
                // The cache is written before the notification fires, so bound controls re-read
                // the stored value.
                PreferenceXamCache.Inst.DoFilterAutomatedMessages = value;

                RaisePropertyChanged(() => DoFilterAutomatedMessages);
            }
        }

        public bool DoVibrateOnNewMessage
        {
            get => PreferenceXamCache.Inst.DoVibrateOnNewMessage;
            set
            {
                PreferenceXamCache.Inst.DoVibrateOnNewMessage = value;

                RaisePropertyChanged(() => DoVibrateOnNewMessage);
            }
        }
    }
}
