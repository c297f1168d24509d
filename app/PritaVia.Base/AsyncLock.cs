using System;
using System.Threading;
using System.Threading.Tasks;

namespace PritaVia.Base {
	///<summary>Runs tasks one at a time (or maxCount at a time): LockAsync waits for its turn, runs the task and frees the turn, also when the
	///task throws.</summary>
	public class AsyncLock {
		private readonly SemaphoreSlim _semaphore;

		public AsyncLock(int initialCount=1,int maxCount=1) {
			_semaphore=new SemaphoreSlim(initialCount,maxCount);
		}

		public async Task LockAsync(Func<Task> func) {
			await _semaphore.WaitAsync();
			try {
				await func();
			}
			finally {
				_semaphore.Release();
			}
		}

		public async Task<T> LockAsync<T>(Func<Task<T>> func) {
			await _semaphore.WaitAsync();
			try {
				return await func();
			}
			finally {
				_semaphore.Release();
			}
		}
	}
}
