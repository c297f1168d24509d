using System.Threading.Tasks;
using PritaVia.Base;
using WeldaNex.WebTypes;

namespace PritaVia.Shared {
	/// <summary>
	/// Unlike the sibling interfaces, this does not extend IInjectionWeb. Handling may run on a
	/// background thread, so UI work must move to the main thread.
	/// </summary>
	public interface IPushHandler {
		/// <summary>
		/// When in a background thread attempt to handle a received push message. This method is called regardless
		/// of whether the app is active or not.
		/// </summary>
		/// <param name="action">you'll want to read the value of this to determine how to handle the push notification</param>
		/// <param name="item">you'll want to read the values in this to act look at other items in memory.</param>
		Task HandlePushNotification(PushNotificationAction action, PushQueueItem item);
	}
}
