/*
 * Reacts to one push notification action together with its queued item.
 */
using PritaVia.Base;
using WeldaNex.WebTypes;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
	public interface IPushHandler
	{
		Task HandlePushNotification(PushNotificationAction action, PushQueueItem item);
	}
}
