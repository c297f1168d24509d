/*
 * Decides what text to show for an outgoing SMS. When the automated-message filter preference is
 * on, a message from an automatic sender is replaced by a short label for its send type.
 * Otherwise, and for send types without a label, the message text itself is shown. A null value
 * gives "" and any non-SmsOutgoingX value throws.
 */
using System;
using Xamarin.Forms;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using RenneRen.Extensions;

namespace PritaVia.Shared
{
  /// <summary>
  /// A converter which takes the a outgoing message text and decides how text from an automatic message sender should be displayed
  /// based on its SmsSendType. 
  /// </summary>
  public class SmsOutgoingTextConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      if (value == null) {
        return "";
      }

      SmsOutgoingX smsOut = value as SmsOutgoingX;
      if (smsOut == null) {
        throw new ApplicationException("Did not pass a SmsOutgoingX into IsSmsOutgoingAutomaticConverter");
      }

      // The preference is read from PreferenceXamCache.Inst on each call, so the setting in force
      // at conversion time applies.
      if (!PreferenceXamCache.Inst.DoFilterAutomatedMessages) {
        return smsOut.Message;
      }
      // The six automated send types listed first return their enum description, and AutoReply
      // returns the fixed text "Auto-Reply". FixedText, Custom, Review and any unlisted type fall
      // through to the full message.
      switch (smsOut.SmsSendType) {
        case SmsSendType.AppointmentReminder:
          return SmsSendType.AppointmentReminder.GetDescription(); 
        case SmsSendType.AppointmentConfirmation:
          return SmsSendType.AppointmentConfirmation.GetDescription();
        case SmsSendType.Recall:
          return SmsSendType.Recall.GetDescription();
        case SmsSendType.ConfirmationRequest:
          return SmsSendType.ConfirmationRequest.GetDescription();
        case SmsSendType.Statement:
          return SmsSendType.Statement.GetDescription();
        case SmsSendType.ConfirmationReceivedHasChanged: 
          return SmsSendType.ConfirmationReceivedHasChanged.GetDescription();
        case SmsSendType.AutoReply: 
          return "Auto-Reply";
        //IGNORE below cases.
        case SmsSendType.FixedText:
        case SmsSendType.Custom:
        case SmsSendType.Review:
          break;
      }
      return smsOut.Message;
    }
  }
}
