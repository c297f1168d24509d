#region Using

using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using System;
using System.Globalization;
using Xamarin.Forms;

#endregion

namespace PritaVia.Shared
{
   /// <summary>
   /// Gives the text shown for an outgoing SMS. A null value shows blank, and a value that is not
   /// SmsOutgoingX throws. When the cached preference to filter automated messages is off, the full
   /// message is shown.
   /// </summary>
   public class SmsOutgoingTextConverter : ODConverterAbs
   {
      public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value == null)
         {
            return "";
         }
         var smsx = value as SmsOutgoingX;
         if (smsx == null)
         {
            throw new ApplicationException("Did not pass a SmsOutgoingX into IsSmsOutgoingAutomaticConverter");
         }
         // With filtering off, even automated messages show their full text.
         if(!PreferenceXamCache.Inst.DoFilterAutomatedMessages)
         {
            return smsx.Message;
         }
         // With filtering on, automated send types show the enum's description in place of the
         // body. Reminder auto-replies show the fixed label "Auto-Reply", and all other types,
         // manual ones included, keep their message text.
         switch (smsx.SmsSendType)
         {
            case SmsSendType.ReminderConfirmation:
               return SmsSendType.ReminderConfirmation.GetDescription();
            case SmsSendType.PatientNotice:
               return SmsSendType.PatientNotice.GetDescription();
            case SmsSendType.FollowUpSched:
               return SmsSendType.FollowUpSched.GetDescription();
            case SmsSendType.RecallReminder:
               return SmsSendType.RecallReminder.GetDescription();
            case SmsSendType.FamilyHealthUpdateStatement:
               return SmsSendType.FamilyHealthUpdateStatement.GetDescription();
            case SmsSendType.NotificationSent:
               return SmsSendType.NotificationSent.GetDescription();
            case SmsSendType.ReminderConfirmationAutoReply:
               return "Auto-Reply";
            default:
               return smsx.Message;
         }
      }
   }
}
