/*
 * Base for device setup handlers: subclasses attach a connector and report status through the
 * shared statusCallback delegate. NotifyFailure sends a fixed status name and message with no
 * "deviceLink" entry, and it logs any exception from the callback instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DeviceSetupBase
{
	internal abstract class DeviceSetupHandlerBase
	{
		internal abstract void AttachConnector(MobileConnector.MobileConnector connector);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void NotifyFailure()
		{
			Logger.Logger.GetLogger(this).Debug("TellUserMobileInstalledSuccessfullyAndNoNeedToInstallAnyDriverAnyMore===>");
			try
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("message", "MobileAlreadyInstalledTheDriver");
				this.statusCallback("DeviceAlreadyInstallUsbDriver", dictionary);
			}
			catch (Exception ex)
			{
				Logger.Logger.GetLogger(this).Error(ex);
			}
			Logger.Logger.GetLogger(this).Debug("TellUserMobileInstalledSuccessfullyAndNoNeedToInstallAnyDriverAnyMoreEnd===>");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected DeviceSetupHandlerBase()
		{
		}

		/// <summary>
		/// This is never assigned here, so it stays null until a subclass constructor sets it.
		/// </summary>
		internal Action<string, Dictionary<string, string>> statusCallback;
	}
}
