using System;

namespace Adb
{
	/// <summary>
	/// Cancel trigger.
	/// </summary>
	public class CancelTrigger
	{

		/// <summary>
		/// Event args for cancel trigger.
		/// </summary>
		public class CancelEventArgs: EventArgs
		{
			private Object mCancelCode;
			
			public CancelEventArgs(Object code)
			{
				CancelCode = code;
			}
			
			public Object CancelCode {
				get {
					return mCancelCode;
				}
				private set {
					mCancelCode = value;
				}
			}
		}
		
		
		/// <summary>
		/// The on cancel event.
		/// </summary>
		public event EventHandler<CancelEventArgs> OnCancel;
		
		
		/// <summary>
		/// Call on cancel.
		/// </summary>
		/// <returns>
		/// The on cancel.
		/// </returns>
		/// <param name='code'>
		/// Code.
		/// </param>
		protected void onCancel(Object code) {
			// Copy OnCancel to a local before the null check if handlers may be removed from other
			// threads.
			if (OnCancel != null) {
				OnCancel(this, new CancelEventArgs(code));
			}
		}

		
		protected bool mIsTriggered;
		
		/// <summary>
		/// Trigger the specified code.
		/// </summary>
		/// <returns>
		/// The trigger.
		/// </returns>
		/// <param name='code'>
		/// Code.
		/// </param>
		public void Trigger(object code) {
			// The flag is set before handlers run, so a handler that reads IsTriggered already
			// sees true.
			mIsTriggered = true;

			// Handlers run on the calling thread, which may be a timer thread.
			onCancel(code);
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is triggered.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is triggered; otherwise, <c>false</c>.
		/// </value>
		public bool IsTriggered {
			// Never reset; a triggered instance stays triggered, so use a new one for each run.
			get {
				return mIsTriggered;
			}
		}
	}
}
