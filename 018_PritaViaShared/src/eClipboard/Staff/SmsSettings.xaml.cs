/*
 * Shows an SMS settings view whose binding context is a view model with two boolean preferences;
 * each getter and setter goes straight to PreferenceXamCache.Inst, so the view keeps no copy of
 * its own, and each setter raises a change notice so bound controls refresh.
 */
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSettings : ContentViewBase
    {
        public SmsSettings()
        {
            InitializeComponent ();
            // Each view creates its own view model, but both properties resolve to the same cache
            // instance.
            this.BindingContext = new SmsSettingsVM();
        }
    }

    public class SmsSettingsVM : ViewModelBase
    {
        public bool DoFilterAutomatedMessages
        {
            get { return PreferenceXamCache.Inst.DoFilterAutomatedMessages; }

            set
            {
                PreferenceXamCache.Inst.DoFilterAutomatedMessages = value;
                // The cache write and notice happen on every set, even when the value has not
                // changed.
                RaisePropertyChanged( () => DoFilterAutomatedMessages );
            }
        }

        public bool DoVibrateOnNewMessage
        {
            get { return PreferenceXamCache.Inst.DoVibrateOnNewMessage; }

            set { PreferenceXamCache.Inst.DoVibrateOnNewMessage = value;
                RaisePropertyChanged(() => DoVibrateOnNewMessage);
            }
        }
    }
}
