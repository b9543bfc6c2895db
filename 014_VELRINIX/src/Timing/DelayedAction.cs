using System;
using System.Timers;

namespace Timing
{
	internal class DelayedAction
	{
		public event Action Elapsed;

		public DelayedAction(double time)
		{
			this.timer = new Timer();
			this.timer.Interval = time;
			// Fires once per Start; AutoReset false stops the timer after the first elapse.
			this.timer.AutoReset = false;
			this.timer.Elapsed += new ElapsedEventHandler(this.OnTimerElapsed);
		}

		private void OnTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// Runs on a thread-pool thread, not the UI thread.
			Action elapsed = this.Elapsed;
			if (elapsed != null)
			{
				elapsed.Invoke();
			}
		}

		public void Start()
		{
			this.timer.Enabled = true;
		}

		private Timer timer;
	}
}
