/*
 * Turns events from an iPhone mobile connector into status updates, which it passes to a callback
 * as a status string and a key/value dictionary. AttachConnector subscribes to the connector's
 * component-install, trust-prompt and USB-removal events, and DetachConnector removes those
 * subscriptions. A USB removal detaches the connector and starts a one-second countdown timer
 * whose final tick calls NotifyFailure. A trust prompt stops that timer. Event handlers and
 * thread-pool timer callbacks both use the timer and its tick counter.
 */
namespace IphoneConnectionHandling
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using DeviceSetupBase;
	using IphoneConnection;
	using Logger;
	using MobileConnector;
	using Localization;

	internal class IphoneConnectionHandler : DeviceSetupHandlerBase
	{
		private IphoneMobileConnector connector;

		/// <summary>
		/// Ticks left before the countdown reports failure. It is volatile because event handlers
		/// write it and timer callbacks, which run on thread-pool threads, read it.
		/// </summary>
		private volatile int remainingTicks;

		private Timer removalTimer;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public IphoneConnectionHandler(Action<string, Dictionary<string, string>> setConnectionStatus)
		{
			this.remainingTicks = 3;
			this.statusCallback = setConnectionStatus;
			// A due time and period of -1 keep the timer stopped until a USB removal starts it.
			this.removalTimer = new Timer(new TimerCallback(this.OnRemovalTimerTick), null, -1, -1);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override void AttachConnector(MobileConnector mobileConnector)
		{
			if (mobileConnector != null)
			{
				// Only an IphoneMobileConnector is kept. With any other connector type the field
				// becomes null and no events are subscribed.
				this.connector = mobileConnector as IphoneMobileConnector;
				if (this.connector != null)
				{
					this.connector.NotifyUserInstallIphoneComponent += new EventHandler<NotifyUserInstallIphoneDriver>(this.OnInstallIphoneComponent);
					this.connector.NotifyUserPressIphoneTrust += new EventHandler<MobileConnectionArgs>(this.OnPressIphoneTrust);
					this.connector.UsbDeviceRemove += new EventHandler<MobileConnectionArgs>(this.OnUsbDeviceRemove);
				}
			}
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void OnInstallIphoneComponent(object sender, NotifyUserInstallIphoneDriver args)
		{
			// When this StringTable check returns true, the whole notification is skipped,
			// including its log lines.
			if (!StringTable.R7i1MaEN8(16))
			{
				Logger.GetLogger(this).Debug(StringTable.POehhQYYk(2750));
				try
				{
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					dictionary.Add(StringTable.POehhQYYk(2808), StringTable.POehhQYYk(2826));
					dictionary.Add(StringTable.POehhQYYk(2872), StringTable.POehhQYYk(2898));
					// Exactly one mode entry is added: no components (add them) and components of
					// another version (repair them) each get their own, and every other mode falls
					// into the last branch.
					if (args.InstallIphoneDriverMode == InstallIphoneDriverMode.None)
					{
						dictionary.Add(StringTable.POehhQYYk(2938), StringTable.POehhQYYk(2956));
					}
					else if (args.InstallIphoneDriverMode == InstallIphoneDriverMode.Higher || args.InstallIphoneDriverMode == InstallIphoneDriverMode.Lower)
					{
						dictionary.Add(StringTable.POehhQYYk(2968), StringTable.POehhQYYk(2986));
					}
					else
					{
						dictionary.Add(StringTable.POehhQYYk(3000), StringTable.POehhQYYk(3018));
					}
					// Any exception from building the dictionary or from the callback is caught
					// and logged below, so it never reaches the connector that raised the event.
					this.statusCallback(StringTable.POehhQYYk(3034), dictionary);
				}
				catch (Exception e)
				{
					Logger.GetLogger(this).Error(StringTable.POehhQYYk(3080), e);
				}
				Logger.GetLogger(this).Debug(StringTable.POehhQYYk(3126));
			}
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void OnPressIphoneTrust(object sender, MobileConnectionArgs args)
		{
			Logger.GetLogger(this).Debug(StringTable.POehhQYYk(3180));
			try
			{
				// Halts any countdown started by an earlier USB removal, so NotifyFailure is not
				// reached for it.
				this.removalTimer.Change(-1, -1);
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add(StringTable.POehhQYYk(3222), StringTable.POehhQYYk(3240));
				this.statusCallback(StringTable.POehhQYYk(3270), dictionary);
			}
			catch (Exception e)
			{
				Logger.GetLogger(this).Error(StringTable.POehhQYYk(3300), e);
			}
			Logger.GetLogger(this).Debug(StringTable.POehhQYYk(3330));
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void OnUsbDeviceRemove(object sender, MobileConnectionArgs args)
		{
			// Detaching first stops further events from this connector. AttachConnector must be
			// called again before its events arrive.
			this.DetachConnector();
			this.remainingTicks = 3;
			// The timer fires at once and then every 1000 ms. Calling Change here also restarts a
			// countdown that is already running.
			this.removalTimer.Change(0, 1000);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void OnRemovalTimerTick(object state)
		{
			// Starting from 3, ticks at 0, 1000 and 2000 ms count down to 0. The tick at 3000 ms
			// stops the timer and calls NotifyFailure once. The counter then drops to -1, so later
			// ticks do not match.
			if (this.remainingTicks == 0)
			{
				this.removalTimer.Change(-1, -1);
				this.NotifyFailure();
			}
			this.remainingTicks--;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void DetachConnector()
		{
			// Any exception while unsubscribing is swallowed, so a removal event always goes on to
			// reset and start the timer.
			try
			{
				if (this.connector != null)
				{
					// Removing a newly created delegate works because delegates compare equal by
					// target and method. These lines therefore remove the handlers added in
					// AttachConnector.
					this.connector.NotifyUserInstallIphoneComponent -= new EventHandler<NotifyUserInstallIphoneDriver>(this.OnInstallIphoneComponent);
					this.connector.NotifyUserPressIphoneTrust -= new EventHandler<MobileConnectionArgs>(this.OnPressIphoneTrust);
					this.connector.UsbDeviceRemove -= new EventHandler<MobileConnectionArgs>(this.OnUsbDeviceRemove);
					this.connector = null;
				}
			}
			catch
			{
			}
		}
	}
}
