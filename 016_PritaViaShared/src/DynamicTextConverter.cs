/*
 * Chooses the text shown for an outgoing SMS. When automated-message filtering is off, it shows
 * the message body. When filtering is on, known automated send types show their enum description
 * instead, and receive-type replies show "Auto-Reply".
 */
using System;
using System.Globalization;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public class IsSmsOutgoingAutomaticConverter : ODConverterAbs
    {
    }
	
	public class SmsOutgoingTextConverter : ODConverterAbs {
    	public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Null gives blank text, and any type other than SmsOutgoingX throws.
            if(value==null) {
				return "";
			}
			if(!(value is SmsOutgoingX)) {
				throw new ApplicationException("Did not pass a SmsOutgoingX into IsSmsOutgoingAutomaticConverter");
			}
			SmsOutgoingX smsOut=(SmsOutgoingX)value;
			// With filtering off, every send type shows its full message.
			if(!PreferenceXamCache.Inst.DoFilterAutomatedMessages) {
				return smsOut.Message;
			}
			// Each automated send type listed shows its description instead of the body.
			switch(smsOut.SmsSendType) {
				case SmsSendType.ApptConfirmedIn:
					return SmsSendType.ApptConfirmedIn.GetDescription();
				case SmsSendType.ApptConfirmedOut:
					return SmsSendType.ApptConfirmedOut.GetDescription();
				case SmsSendType.ApptConfirmedUnkn:
					return SmsSendType.ApptConfirmedUnkn.GetDescription();
				case SmsSendType.ApptReminder:
					return SmsSendType.ApptReminder.GetDescription();
				case SmsSendType.ApptBirthday:
					return SmsSendType.ApptBirthday.GetDescription();
				case SmsSendType.PatNewResponse:
					return SmsSendType.PatNewResponse.GetDescription();
				case SmsSendType.PatUpdateResponse:
					return SmsSendType.PatUpdateResponse.GetDescription();
				case SmsSendType.Receive:
					return "Auto-Reply";
				// Normal and Birthday sends, and any type not listed, keep the actual message
				// text.
				case SmsSendType.Normal:
				case SmsSendType.Birthday:
                default:
					return smsOut.Message;
			}
		}
	}
}
