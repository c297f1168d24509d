/*
 * Builds a settings view whose two switches are bound to a view model that keeps no state of its
 * own: each getter reads the shared PreferenceXamCache.Inst instance and each setter writes back
 * to it before raising a change notification.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using System.Linq.Expressions;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSettings : ContentViewBase
    {
        public SmsSettings()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML-created controls exist when their bindings
            // resolve against this view model.
            BindingContext = new SmsSettingsVM();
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
                // Raised after the cache write, so any listener that reads the getter sees the new
                // value.
                RaisePropertyChanged(() => DoFilterAutomatedMessages);
            }
        }

        public bool DoVibrateOnNewMessage
        {
            get { return PreferenceXamCache.Inst.DoVibrateOnNewMessage; }
            set
            {
                PreferenceXamCache.Inst.DoVibrateOnNewMessage = value;
                RaisePropertyChanged(() => DoVibrateOnNewMessage);
            }
        }
    }
}
