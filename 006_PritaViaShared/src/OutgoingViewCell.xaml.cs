using System;
using System.Collections.Generic;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	///<summary>Shows the body of outgoing text messages in the Messaging Page.</summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OutgoingViewCell : ViewCell
	{
		public OutgoingViewCell()
		{
			InitializeComponent();
		}
	}

	///<summary>If Field, "Status", contains any of the listed statuses in the converter parameter, then it'll be visible</summary>
	public class IsMessageStatusContainsConverter : IValueConverter
	{
		public static string[] UnsentStatuses = new[] { nameof(WeldaNex.SmsMessageStatus.Failed), nameof(WeldaNex.SmsMessageStatus.FailedNoInternet), nameof(WeldaNex.SmsMessageStatus.Pending),nameof(WeldaNex.SmsMessageStatus.PendingNoInternet),nameof(WeldaNex.SmsMessageStatus.Saving), };

		///<summary>Value = SmsMessageStatus e.g. "FailedNoInternet".  Parameter = delimitted list of SmsMessageStatus names e.g. "FailedNoInternet,Pending"</summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null status hides both the warning icon and the loader.
			if (value == null) {
				return false;
			}
			if (!(parameter is string parameterAsStr)) {
				return false;
			}
			string statusToCheck = value.ToString();
			var poss = parameterAsStr.Split(new[] { ',', });
			foreach (var status in poss) {
				// Match is exact and case-sensitive with no trimming, so the parameter must list
				// names without spaces: "Failed, Pending" never matches Pending.
				if (status == statusToCheck) {//If Field, "Status", == any of the listed statuses in the converter param, then show it.
					return true;
				}
			}
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Bindings here are one-way, so converting back is never expected.
			throw new NotSupportedException();
		}
	}

	public class IsSmsOutgoingAutomaticConverter : IValueConverter
	{
		///<summary>Value = SmsMessageSource as a string.  Returns bool</summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) {
				return false;
			}
			string text = value.ToString();
			// Compares by enum name because the XAML binds the whole message, so value's
			// ToString() must yield one of these names for italics; any other object gives false
			// and plain text.
			if (text == WeldaNex.SmsMessageSource.AppointmentReminderService.ToString()
				|| text == WeldaNex.SmsMessageSource.YoucanbookitService.ToString()
				|| text == WeldaNex.SmsMessageSource.ConfirmationRequestService.ToString()
				|| text == WeldaNex.SmsMessageSource.ShortLink.ToString())
			{
				return true;
			}
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	public class SmsOutgoingTextConverter : IValueConverter
	{
		public static Dictionary<long, string> dictShortCodeMessageTypes = new Dictionary<long, string> {
		    {((long)WeldaNex.SmsMessageSource.AppointmentReminderService),"SMS Reminder" },
		    {((long)WeldaNex.SmsMessageSource.ConfirmationRequestService),"SMS Confirmation Request" },
		    {((long)WeldaNex.SmsMessageSource.YoucanbookitService),"SMS You Can Book It"},
		};

		///<summary>Value = WeldaNex.SmsToMobile</summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything other than SmsToMobile, including null, shows empty text rather than
			// throwing during binding.
			if (!(value is WeldaNex.SmsToMobile smsToMobile)) {
				return "";
			}
			// Only automatic messages get a short label; sources missing from the dictionary, such
			// as ShortLink, keep the default text though still italic.
			if (smsToMobile.IsOutgoingAutomatic) {
				foreach (KeyValuePair<long,string> item in dictShortCodeMessageTypes)
				{
					// Compares decimal text of the dictionary key with the source's ToString(), so
					// a match needs SmsMessageSourceOut to render as its numeric value; an enum
					// rendering its name, e.g. "AppointmentReminderService", never equals "1" and
					// falls through to the default text.
					if(item.Key.ToString()==smsToMobile.SmsMessageSourceOut.ToString()){
						return item.Value;
					}
				}
			}
			//Rely on default message format.
			return smsToMobile.ToSmsToMobileShortRepresentationO();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
