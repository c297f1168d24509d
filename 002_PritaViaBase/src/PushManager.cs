/*
 * Hands incoming push notifications to one registered handler. AddPush wraps each notification
 * with its time and state, then calls the handler at once or queues it when none is set.
 * Registering a handler replays the queued items in arrival order and then empties the queue. One
 * lock guards both the queue and the handler, so delivery and registration never interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Base
{
	public static class PushManager
	{
		private static object _lockQueueAndHandler = new object();

		private static Queue<PushQueueItem> _queuePushItems = new Queue<PushQueueItem>();
		private static Action<PushQueueItem> _onPushNotification = null;
		public static Action OnPushIdChange = null;

		public static void AddPush(string pushJson, Version notificationVersion, ApplicationState applicationState, bool isAlert)
		{
			var ret = new PushQueueItem
			{
				NotificationJson = pushJson,
				TimeOfNotification = DateTime.Now,
				StateWhenNotified = applicationState,
				VersionOfNotification = notificationVersion,
				IsAlert = isAlert
			};
			lock (_lockQueueAndHandler)
			{
				if (_onPushNotification != null)
				{
					// The handler runs while the lock is held, so other threads calling AddPush
					// wait until it returns.
					_onPushNotification(ret);
				}
				else
				{
					_queuePushItems.Enqueue(ret);
				}
			}
		}

		public static void RegisterHandlerAndHandleQueue(Action<PushQueueItem> handler)
		{
			lock (_lockQueueAndHandler)
			{
				// Registering null discards queued items instead of keeping them for a later
				// handler.
				_onPushNotification = handler;
				if (handler != null)
				{
					// Iterates over a snapshot because ClearQueue empties the live queue
					// afterwards.
					foreach (var item in _queuePushItems.ToArray())
					{
						_onPushNotification(item);
					}
				}

				ClearQueue();
			}
		}

		public static void ClearQueue()
		{
			lock (_lockQueueAndHandler)
			{
				_queuePushItems.Clear();
			}
		}
	}

	public class PushQueueItem
	{
		public string NotificationJson;

		public ApplicationState StateWhenNotified;
		public Version VersionOfNotification;
		public DateTime TimeOfNotification;

		public bool IsAlert;
	}
}
