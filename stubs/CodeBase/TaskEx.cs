// Stands in for the maker's CodeBase library (not available): TaskEx, the task helpers. The callers reach it through the
// namespace PritaVia.Base.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PritaVia.Base {
	public static class TaskEx {
		///<summary>Starts the task that func gives and does not wait for it. A task that func gives unstarted is started.</summary>
		public static void FireAndForget(Func<Task> task) {
			FireAndForget(task());
		}

		///<summary>Lets task run without waiting for it; it is started when it has not been.</summary>
		public static void FireAndForget(this Task task) {
			if(task != null && task.Status == TaskStatus.Created) {
				task.Start();
			}
		}

		///<summary>Waits for all the tasks.</summary>
		public static Task WhenAll(params Task[] tasks) {
			return Task.WhenAll(tasks);
		}

		public static Task WhenAll(IEnumerable<Task> tasks) {
			return Task.WhenAll(tasks);
		}

		///<summary>Starts every func at once and waits for all of them.</summary>
		public static Task WhenAll(params Func<Task>[] funcs) {
			return Task.WhenAll(funcs.Select(x => x()));
		}

		///<summary>Runs the funcs with at most batchSize running at one time, and waits for all of them. The first fault is
		///thrown once all have ended.</summary>
		public static async Task BatchTasks(IEnumerable<Func<Task>> funcs, int batchSize) {
			using(SemaphoreSlim semaphore = new SemaphoreSlim(Math.Max(batchSize, 1))) {
				await Task.WhenAll(funcs.Select(async func => {
					await semaphore.WaitAsync();
					try {
						await func();
					}
					finally {
						semaphore.Release();
					}
				}).ToList());
			}
		}

		///<summary>Waits for task; a cancellation of it is dropped, any other fault is thrown on.</summary>
		public static async Task SwallowTaskCanceledException(this Task task) {
			try {
				await task;
			}
			catch(OperationCanceledException) {
			}
		}
	}
}
