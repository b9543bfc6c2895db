/*
 * A state machine drives the watcher: each state object handles the watcher's start, stop, clear,
 * work and restart-request calls by calling watcher methods and replacing the watcher's State with
 * a new state object. Init connects on work, moving to Trace on success or Recover on failure.
 * Trace receives data until a receive fails, then returns to Init. Recover retries server recovery
 * on each work call until it succeeds, then returns to Init. Stop in each state stops the worker
 * and resets to Init.
 */
namespace NewAdbDeviceWatcher
{
	public abstract class NewAdbDeviceWatcherState
	{
		/// <summary>
		/// The nested state classes can read this private field because they are nested types.
		/// </summary>
		private NewAdbDeviceWatcher _watcher;

		public abstract void start();

		public abstract void stop();

		public abstract void clear();

		public abstract void work();

		public abstract void RequestForRestartingAdb();

		public NewAdbDeviceWatcherState(NewAdbDeviceWatcher watcher)
		{
			_watcher = watcher;
		}

		public class NewAdbDeviceWatcherInitState : NewAdbDeviceWatcherState
		{
			public NewAdbDeviceWatcherInitState(NewAdbDeviceWatcher watcher)
				: base(watcher)
			{
			}

			public override void start()
			{
				_watcher.StartWorker();
			}

			public override void stop()
			{
				_watcher.StopWorker();
				_watcher.State = new NewAdbDeviceWatcherInitState(_watcher);
			}

			public override void clear()
			{
			}

			public override void work()
			{
				if (_watcher.Connect())
				{
					_watcher.State = new NewAdbDeviceWatcherTraceState(_watcher);
				}
				else
				{
					_watcher.State = new NewAdbDevcieWatcherRecoverState(_watcher);
				}
			}

			public override void RequestForRestartingAdb()
			{
			}
		}

		public class NewAdbDeviceWatcherTraceState : NewAdbDeviceWatcherState
		{
			public NewAdbDeviceWatcherTraceState(NewAdbDeviceWatcher watcher)
				: base(watcher)
			{
			}

			public override void start()
			{
			}

			public override void stop()
			{
				_watcher.StopWorker();
				_watcher.State = new NewAdbDeviceWatcherInitState(_watcher);
			}

			public override void clear()
			{
				_watcher.ClearDevices();
				// Returning to Init means the next work call connects again.
				_watcher.State = new NewAdbDeviceWatcherInitState(_watcher);
			}

			public override void work()
			{
				if (!_watcher.ReceiveData())
				{
					_watcher.State = new NewAdbDeviceWatcherInitState(_watcher);
				}
			}

			public override void RequestForRestartingAdb()
			{
				// Only Trace reacts to a restart request; Init and Recover ignore it.
				_watcher.State = new NewAdbDevcieWatcherRecoverState(_watcher);
			}
		}

		public class NewAdbDevcieWatcherRecoverState : NewAdbDeviceWatcherState
		{
			public NewAdbDevcieWatcherRecoverState(NewAdbDeviceWatcher watcher)
				: base(watcher)
			{
			}

			public override void start()
			{
			}

			public override void stop()
			{
				_watcher.StopWorker();
				_watcher.State = new NewAdbDeviceWatcherInitState(_watcher);
			}

			public override void clear()
			{
			}

			public override void work()
			{
				if (_watcher.RecoverAdbServer())
				{
					_watcher.State = new NewAdbDeviceWatcherInitState(_watcher);
				}
			}

			public override void RequestForRestartingAdb()
			{
			}
		}
	}
}
