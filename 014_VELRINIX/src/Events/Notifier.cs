using System;

namespace Events
{
	internal class Notifier
	{
		public event Action Fired;

		public void Raise()
		{
			// Copy the delegate first so a handler removed on another thread between the null
			// check and the call cannot cause a null invoke.
			Action fired = this.Fired;
			if (fired != null)
			{
				fired.Invoke();
			}
		}
	}
}
