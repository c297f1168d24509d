// Stand-in for the device's main (UI) thread: a queue of work and the timers, run by whoever pumps it (the host after each
// command, a test after each step). Device.BeginInvokeOnMainThread, Device.StartTimer and the continuations of awaits
// started on the main thread all go through it, so a run is deterministic on one thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Platform {
	///<summary>The main thread: a work queue, timers on a clock that a test can move, and a SynchronizationContext that posts to the queue.</summary>
	public static class MainLoop {
		private static readonly object _lock=new object();
		private static readonly Queue<Action> _queue=new Queue<Action>();
		private static readonly List<(TimeSpan due,TimeSpan interval,Func<bool> callback)> _timers=new List<(TimeSpan,TimeSpan,Func<bool>)>();
		private static readonly Stopwatch _watch=Stopwatch.StartNew();
		private static TimeSpan _offset;
		private static Thread _thread;
		///<summary>What a device does with an exception that escapes work on the main thread (the app's crash handler). Unset: it is thrown to the pump's caller.</summary>
		public static Action<Exception> UnhandledException;
		///<summary>Runs whenever the queue is empty (the screen shows what changed), and may post more work.</summary>
		public static Action Idle;
		///<summary>True while the app shows that it is working (a loading page): the pump waits for it as a person would.</summary>
		public static Func<bool> IsBusy;

		///<summary>The clock of the timers: real time plus what Advance added.</summary>
		public static TimeSpan Now => _watch.Elapsed+_offset;

		public static bool IsMainThread => Thread.CurrentThread==_thread;

		///<summary>Makes the calling thread the main thread, with an empty queue and no timers.</summary>
		public static void Attach() {
			lock(_lock) {
				_queue.Clear();
				_timers.Clear();
			}
			_thread=Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(new MainContext());
		}

		public static void Post(Action action) {
			lock(_lock) {
				_queue.Enqueue(action);
				Monitor.PulseAll(_lock);
			}
		}

		///<summary>Device.StartTimer: the callback runs on the main thread every interval while it returns true.</summary>
		public static void StartTimer(TimeSpan interval,Func<bool> callback) {
			lock(_lock) {
				_timers.Add((Now+interval,interval,callback));
			}
		}

		///<summary>Runs one piece of queued work or one due timer. False when there is none.</summary>
		private static bool RunOne() {
			Action action=null;
			lock(_lock) {
				if(_queue.Count>0) {
					action=_queue.Dequeue();
				}
				else {
					int i=_timers.FindIndex(x => x.due<=Now);
					if(i>=0) {
						var timer=_timers[i];
						_timers.RemoveAt(i);
						action=() => {
							if(timer.callback()) {
								lock(_lock) {
									_timers.Add((Now+timer.interval,timer.interval,timer.callback));
								}
							}
						};
					}
				}
			}
			if(action==null) {
				return false;
			}
			try {
				action();
			}
			catch(Exception ex) when(UnhandledException!=null) {
				UnhandledException(ex);
			}
			return true;
		}

		///<summary>Runs the main thread until it has had nothing to do for quietMs (work still running on other threads posts back meanwhile),
		///or for at most maxMs when work never stops coming (an endless animation).</summary>
		public static void Pump(int quietMs=150,int maxMs=5000) {
			var stop=Stopwatch.StartNew();
			while(stop.ElapsedMilliseconds<maxMs) {
				while(RunOne() && stop.ElapsedMilliseconds<maxMs) { }
				RunIdle();
				lock(_lock) {
					if(_queue.Count>0) {
						continue;
					}
					if(!Monitor.Wait(_lock,quietMs) && _queue.Count==0 && IsBusy?.Invoke()!=true) {
						return;
					}
				}
			}
		}

		private static void RunIdle() {
			try {
				Idle?.Invoke();
			}
			catch(Exception ex) when(UnhandledException!=null) {
				UnhandledException(ex);
			}
		}

		///<summary>Runs the main thread until the task is done (or timeoutMs passes), then until it is quiet. Returns the task.</summary>
		public static Task Run(Task task,int timeoutMs=10000) {
			var stop=Stopwatch.StartNew();
			while(!task.IsCompleted && stop.ElapsedMilliseconds<timeoutMs) {
				if(!RunOne()) {
					RunIdle();
					lock(_lock) {
						if(_queue.Count==0) {
							Monitor.Wait(_lock,10);
						}
					}
				}
			}
			Pump();
			return task;
		}

		///<summary>Moves the timers' clock on by the given time and runs what falls due.</summary>
		public static void Advance(TimeSpan time) {
			_offset+=time;
			Pump();
		}

		///<summary>Posts the continuations of awaits begun on the main thread back to it.</summary>
		private class MainContext : SynchronizationContext {
			public override void Post(SendOrPostCallback d,object state) {
				MainLoop.Post(() => d(state));
			}

			public override void Send(SendOrPostCallback d,object state) {
				if(IsMainThread) {
					d(state);
				}
				else {
					var done=new ManualResetEventSlim();
					MainLoop.Post(() => { try { d(state); } finally { done.Set(); } });
					done.Wait();
				}
			}

			public override SynchronizationContext CreateCopy() {
				return this;
			}
		}
	}
}
