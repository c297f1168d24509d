/*
 * A staff settings view binds to a view model whose two toggles pass reads and writes through to
 * PreferenceXamCache.Inst, raising a change notice after each write so bound controls refresh.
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
        // The notice fires even when the value is unchanged, since no equality check comes before
        // it.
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
