using System;
using System.Runtime.CompilerServices;
using System.Threading;
using MobileUtil2;

namespace MobileSentry;

/// <summary>
/// Base for per-platform sentries: subclasses turn USB events into Mobile objects and report them
/// through OnMobileAdd and OnMobileRemove.
/// </summary>
public abstract class MobileSentry
{
	public delegate void OnMobileHandler(object sender, Mobile mobile);

	private OnMobileHandler OnMobileAddEvent;

	private OnMobileHandler OnMobileRemoveEvent;

	public event OnMobileHandler OnMobileAdd
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		add
		{
			// Lock-free subscribe: retry until the CompareExchange installs the combined delegate
			// without a concurrent change.
			OnMobileHandler onMobileHandler = this.OnMobileAddEvent;
			OnMobileHandler onMobileHandler2;
			do
			{
				onMobileHandler2 = onMobileHandler;
				OnMobileHandler value2 = (OnMobileHandler)Delegate.Combine(onMobileHandler2, value);
				onMobileHandler = Interlocked.CompareExchange(ref this.OnMobileAddEvent, value2, onMobileHandler2);
			}
			while ((object)onMobileHandler != onMobileHandler2);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		remove
		{
			OnMobileHandler onMobileHandler = this.OnMobileAddEvent;
			OnMobileHandler onMobileHandler2;
			do
			{
				onMobileHandler2 = onMobileHandler;
				OnMobileHandler value2 = (OnMobileHandler)Delegate.Remove(onMobileHandler2, value);
				onMobileHandler = Interlocked.CompareExchange(ref this.OnMobileAddEvent, value2, onMobileHandler2);
			}
			while ((object)onMobileHandler != onMobileHandler2);
		}
	}

	public event OnMobileHandler OnMobileRemove
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		add
		{
			OnMobileHandler onMobileHandler = this.OnMobileRemoveEvent;
			OnMobileHandler onMobileHandler2;
			do
			{
				onMobileHandler2 = onMobileHandler;
				OnMobileHandler value2 = (OnMobileHandler)Delegate.Combine(onMobileHandler2, value);
				onMobileHandler = Interlocked.CompareExchange(ref this.OnMobileRemoveEvent, value2, onMobileHandler2);
			}
			while ((object)onMobileHandler != onMobileHandler2);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		remove
		{
			OnMobileHandler onMobileHandler = this.OnMobileRemoveEvent;
			OnMobileHandler onMobileHandler2;
			do
			{
				onMobileHandler2 = onMobileHandler;
				OnMobileHandler value2 = (OnMobileHandler)Delegate.Remove(onMobileHandler2, value);
				onMobileHandler = Interlocked.CompareExchange(ref this.OnMobileRemoveEvent, value2, onMobileHandler2);
			}
			while ((object)onMobileHandler != onMobileHandler2);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void onMobileAdd(object sender, Mobile mobile)
	{
		// The field is read twice, so an unsubscribe from another thread between the check and the
		// call can see a null.
		if (OnMobileAddEvent != null)
		{
			OnMobileAddEvent(sender, mobile);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void onMobileRemove(object sender, Mobile mobile)
	{
		if (OnMobileRemoveEvent != null)
		{
			OnMobileRemoveEvent(sender, mobile);
		}
	}

	public abstract void Start();

	public abstract void Stop();
}
