/*
 * Contract for asynchronously handling one push notification action together with its queued item.
 */
using WeldaNex.WebTypes;
using System.Threading.Tasks;
using PushQueueItem=PritaVia.Base.PushQueueItem;

namespace PritaVia.Shared
{
	public interface IPushHandler
	{
		Task HandlePushNotification(PushNotificationAction action,PushQueueItem item);
	}
}
