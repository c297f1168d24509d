/*
 * A settings view for two SMS switches, one for filtering automated messages and one for vibrating
 * on a new message. Its view model holds no state of its own: each property reads and writes
 * straight through to the shared PreferenceXamCache.Inst. Each setter stores the value first and
 * then raises the change notification, so bound controls refresh.
 */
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
            // A new view model per view is harmless, since every instance reads the same cache
            // values.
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
