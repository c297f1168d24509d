/*
 * Chooses the text shown for a sent message. When the automated-message filter preference is off
 * it shows the full message; when it is on, automated send types show a short label and all other
 * types show the full message. Null gives an empty string and a non-SmsOutgoingX throws.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Globalization;

namespace PritaVia.Shared {
    public class SmsOutgoingTextConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(value == null) {
                return "";
            }

            SmsOutgoingX outgoingSms = value as SmsOutgoingX;
            if(outgoingSms == null) {
                throw new ApplicationException("Did not pass a SmsOutgoingX into IsSmsOutgoingAutomaticConverter");
            }

            if(!PreferenceXamCache.Inst.DoFilterAutomatedMessages) {
                // the message filter is turned off and so we will show the exact message content we sent
                return outgoingSms.Message;
            }

            // Six scheduling, recall and birthday types show their enum description from
            // GetDescription, and AutoReply shows a fixed label. Any other type falls through to
            // the message text. A send type without its own case here always shows its raw
            // message.
            switch(outgoingSms.SmsSendType) {
                case SmsSendType.PatientSchedulingConfirm:
                    return outgoingSms.SmsSendType.GetDescription();
                case SmsSendType.PatientSchedulingReminder:
                    return (outgoingSms.SmsSendType.GetDescription());
                case SmsSendType.PatientSchedulingConfReminder:
                    return (outgoingSms.SmsSendType.GetDescription());
                case SmsSendType.Recall:
                    return (outgoingSms.SmsSendType.GetDescription());
                case SmsSendType.Recall2:
                    return (outgoingSms.SmsSendType.GetDescription());
                case SmsSendType.PatientBirthday:
                    return (outgoingSms.SmsSendType.GetDescription());
                case SmsSendType.AutoReply:
                    return "Auto-Reply";
                default:
                    //when this message id not an automated message
                    return outgoingSms.Message;
            }
        }
    }
}
