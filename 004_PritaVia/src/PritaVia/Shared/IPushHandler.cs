/*
 * Contract for asynchronously handling one push notification action together with its queue item.
 */
using Newtonsoft.Json.Linq;
using PritaVia.Base;
using WeldaNex.WebTypes;
using System.Threading.Tasks;

namespace PritaVia.Shared {
	public interface IPushHandler {
		Task HandlePushNotification(PushNotificationAction action, PushQueueItem item);
	}
}
