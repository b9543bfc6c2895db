/*
 * Relays status events from an Android connector to the interface as a status name plus a string
 * dictionary, and passes user actions back to the connector. AttachConnector subscribes thirteen
 * handlers. Each handler logs and may invoke statusCallback with "deviceLink" and/or "message"
 * entries. When the USB device is removed, the handler sends the base class notice and then
 * unsubscribes, which sets connector to null. The four public action methods use null-conditional
 * calls, so they only log when no connector is attached.
 */
using DeviceSetupBase;
using MobileConnector;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AndroidDeviceSetup
{
	/// <summary>
	/// The constructor only stores the callback; no status reaches the interface until
	/// AttachConnector has subscribed to a connector.
	/// </summary>
	internal class AndroidDeviceSetupHandler : DeviceSetupHandlerBase
	{
		/// <summary>
		/// Assigned only in the constructor and never reassigned in this class, so every
		/// "deviceLink" entry sent below carries that constructor value.
		/// </summary>
		private string deviceLink;

		/// <summary>
		/// Null until AttachConnector receives an AndroidMobileConnector, and null again after
		/// DetachConnector; the public action methods check it with ?. before calling.
		/// </summary>
		private AndroidMobileConnector connector;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AndroidDeviceSetupHandler(Action<string, Dictionary<string, string>> setConnectionStatus)
		{
			this.deviceLink = "";
			// The delegate field lives in the base class and is shared with NotifyFailure there.
			// It is never null-checked, so a null callback makes each handler that invokes it
			// throw NullReferenceException.
			this.statusCallback = setConnectionStatus;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void AttachConnector(MobileConnector.MobileConnector mobileConnector)
		{
			if (mobileConnector == null)
			{
				return;
			}
			// The field is assigned before the type check, so passing a connector of another type
			// replaces any earlier reference with null without unsubscribing from it.
			this.connector = (mobileConnector as AndroidMobileConnector);
			if (this.connector == null)
			{
				return;
			}
			// Each += here has a matching -= in DetachConnector, and both lists must change
			// together. Calling AttachConnector twice with the same connector adds every handler
			// twice, so each event would then produce two status calls.
			this.connector.AdbDeviceStatus += this.OnAdbDeviceStatus;
			this.connector.MobileModelName += this.OnMobileModelName;
			this.connector.NotifyUserOpenUsbDebug += this.OnNotifyUserOpenUsbDebug;
			this.connector.ConnectingDone += this.OnConnectingDone;
			this.connector.BeginInstallingUsbDriver += this.OnBeginInstallingUsbDriver;
			this.connector.EndInstallingUsbDriver += this.OnEndInstallingUsbDriver;
			this.connector.BeginGettingMobileInfo += this.OnBeginGettingMobileInfo;
			this.connector.EndGettingMobileInfo += this.OnEndGettingMobileInfo;
			this.connector.BeginInstallingAdbDriver += this.OnBeginInstallingAdbDriver;
			this.connector.EndInstallingAdbDriver += this.OnEndInstallingAdbDriver;
			this.connector.UsbDeviceRemove += this.OnUsbDeviceRemove;
			this.connector.BeginIdle += this.OnBeginIdle;
			this.connector.EndIdle += this.OnEndIdle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEndIdle()
		{
			// The end of the idle phase reports the same already-installed status as
			// OnMobileModelName; OnBeginIdle below has an empty body.
			this.NotifyDriverAlreadyInstalled();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnBeginIdle()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnMobileModelName(object sender, MobileConnectionArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("設備序列號為devicelink====>" + this.deviceLink);
			// The event arguments are not read here; this handler only logs and sends the fixed
			// already-installed status.
			this.NotifyDriverAlreadyInstalled();
			Logger.Logger.GetLogger(this).Debug("開始通知frame窗體展示設備已連接成功===>deviceLink:" + this.deviceLink);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnNotifyUserOpenUsbDebug(object sender, MobileConnectionArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("弹出窗口让用户断开重新关闭再打开adb  " + e.Message);
			// The status name "AskUserToTurnOnUsbDeBug" is passed as typed, and the receiver has
			// to match that exact string.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("deviceLink", this.deviceLink);
			dictionary.Add("message", e.Message);
			this.statusCallback("AskUserToTurnOnUsbDeBug", dictionary);
			Logger.Logger.GetLogger(this).Debug("通知界面告诉用户要重新开关USBdebug==>" + e.Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnConnectingDone(object sender, ConnectingDoneArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("设备连接完成==>" + ((MobileConnectionArgs)e).Message);
			// The dictionary is filled only in the FAILED branch; in the other branches it is
			// created and then dropped.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Only FAILED reaches the interface; SUCCESSFUL and TIMEOUT are only logged, and other
			// results fall through.
			switch (e.MobileConnectorResult)
			{
			case MobileConnectorResult.SUCCESSFUL:
				Logger.Logger.GetLogger(this).Debug("安装完成会调用GetMobileConnectorResult==>" + ((MobileConnectionArgs)e).Message);
				break;
			case MobileConnectorResult.FAILED:
				dictionary.Add("deviceLink", this.deviceLink);
				dictionary.Add("message", ((MobileConnectionArgs)e).Message);
				this.statusCallback("DeviceDealUsbDriverFail", dictionary);
				break;
			case MobileConnectorResult.TIMEOUT:
				Logger.Logger.GetLogger(this).Debug("安装完成会调用GetMobileConnectorResult unknown==>" + ((MobileConnectionArgs)e).Message);
				break;
			}
			Logger.Logger.GetLogger(this).Debug("设备连接完成end==>" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnBeginInstallingUsbDriver(object sender, InstallingUsbDriverArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("开始安装Usb驱动 ==>" + ((MobileConnectionArgs)e).Message);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("deviceLink", this.deviceLink);
			dictionary.Add("message", ((MobileConnectionArgs)e).Message);
			this.statusCallback("UsbDriverInstalling", dictionary);
			Logger.Logger.GetLogger(this).Debug("通知UI机型a安装Usb驱动" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEndInstallingUsbDriver(object sender, InstallingUsbDriverArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("结束安装USB驱动状态==>" + ((MobileConnectionArgs)e).Message);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Only SUCCESSFUL sends "ExistUsbDriver"; any other result is only logged before and
			// after the switch.
			switch (e.InstallingUsbDriverResult)
			{
			case InstallingUsbDriverResult.SUCCESSFUL:
				dictionary.Add("deviceLink", this.deviceLink);
				dictionary.Add("message", ((MobileConnectionArgs)e).Message);
				this.statusCallback("ExistUsbDriver", dictionary);
				break;
			}
			Logger.Logger.GetLogger(this).Debug("结束安装USB驱动完成驱动状态==>" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnBeginGettingMobileInfo(object sender, GettingMobileInfoArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("开始BeginGettingMobileInfo执行中==>" + ((MobileConnectionArgs)e).Message);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("deviceLink", this.deviceLink);
			dictionary.Add("message", ((MobileConnectionArgs)e).Message);
			this.statusCallback("GettingMobileModelInfo", dictionary);
			Logger.Logger.GetLogger(this).Debug("BeginGettingMobileInfo==>" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEndGettingMobileInfo(object sender, GettingMobileInfoArgs e)
		{
			// The end of model info retrieval is only logged, and no status is sent to the
			// interface.
			Logger.Logger.GetLogger(this).Debug("EndGettingMobileInfo获取mobileinfo==>" + ((MobileConnectionArgs)e).Message);
			Logger.Logger.GetLogger(this).Debug("EndGettingMobileInfo获取mobileinfo next ==>" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnBeginInstallingAdbDriver(object sender, InstallingAdbDriverArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("开始安装ADB驱动 ==>" + ((MobileConnectionArgs)e).Message);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("deviceLink", this.deviceLink);
			dictionary.Add("message", ((MobileConnectionArgs)e).Message);
			this.statusCallback("AdbDriverInstalling", dictionary);
			Logger.Logger.GetLogger(this).Debug("通知UI机型a安装ADB驱动" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnEndInstallingAdbDriver(object sender, InstallingAdbDriverArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("EndInstallingAdbDriver==>" + ((MobileConnectionArgs)e).Message);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// This works like OnEndInstallingUsbDriver: only SUCCESSFUL sends "ExistAdbDriver",
			// and other results are only logged.
			switch (e.InstallingAdbDriverResult)
			{
			case InstallingAdbDriverResult.SUCCESSFUL:
				dictionary.Add("deviceLink", this.deviceLink);
				dictionary.Add("message", ((MobileConnectionArgs)e).Message);
				this.statusCallback("ExistAdbDriver", dictionary);
				break;
			}
			Logger.Logger.GetLogger(this).Debug("EndInstallingAdbDriver安装完成==>" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnAdbDeviceStatus(object sender, AdbDeviceStatusArgs e)
		{
			Logger.Logger.GetLogger(this).Debug("检查adb接口状态==>" + ((MobileConnectionArgs)e).Message);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Unlike the other handlers, these payloads hold only "message" and no "deviceLink".
			// For example, OFFLINE sends "DeviceIfSlow" with a dictionary of {"message":
			// e.Message}. Any other status value sends nothing.
			switch (e.AdbDeviceStatusResult)
			{
			case AdbDeviceStatusResult.ONLINE:
				dictionary.Add("message", ((MobileConnectionArgs)e).Message);
				this.statusCallback("DeviceIfOk", dictionary);
				break;
			case AdbDeviceStatusResult.OFFLINE:
				dictionary.Add("message", ((MobileConnectionArgs)e).Message);
				this.statusCallback("DeviceIfSlow", dictionary);
				break;
			case AdbDeviceStatusResult.ERROR:
				dictionary.Add("message", ((MobileConnectionArgs)e).Message);
				this.statusCallback("DeviceIfBad", dictionary);
				break;
			}
			Logger.Logger.GetLogger(this).Debug("检查adb接口状态完成==>" + ((MobileConnectionArgs)e).Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnUsbDeviceRemove(object sender, MobileConnectionArgs e)
		{
			// The notice is sent before detaching, while statusCallback is still reachable and
			// connector is still set.
			base.NotifyFailure();
			// After this, connector is null, so the public methods below do nothing
			// until AttachConnector runs again.
			this.DetachConnector();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DetachConnector()
		{
			// The empty catch swallows any exception while unsubscribing. If one occurs before the
			// last assignment, connector stays non-null and the remaining handlers stay
			// subscribed.
			try
			{
				if (this.connector != null)
				{
					this.connector.AdbDeviceStatus -= this.OnAdbDeviceStatus;
					this.connector.MobileModelName -= this.OnMobileModelName;
					this.connector.NotifyUserOpenUsbDebug -= this.OnNotifyUserOpenUsbDebug;
					this.connector.ConnectingDone -= this.OnConnectingDone;
					this.connector.BeginInstallingUsbDriver -= this.OnBeginInstallingUsbDriver;
					this.connector.EndInstallingUsbDriver -= this.OnEndInstallingUsbDriver;
					this.connector.BeginGettingMobileInfo -= this.OnBeginGettingMobileInfo;
					this.connector.EndGettingMobileInfo -= this.OnEndGettingMobileInfo;
					this.connector.BeginInstallingAdbDriver -= this.OnBeginInstallingAdbDriver;
					this.connector.EndInstallingAdbDriver -= this.OnEndInstallingAdbDriver;
					this.connector.UsbDeviceRemove -= this.OnUsbDeviceRemove;
					this.connector.BeginIdle -= this.OnBeginIdle;
					this.connector.EndIdle -= this.OnEndIdle;
					this.connector = null;
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void NotifyDriverAlreadyInstalled()
		{
			// This sends the same status name and message as the base NotifyFailure and adds the
			// "deviceLink" entry. An exception thrown by the callback is logged here instead of
			// propagating; in the other handlers it would propagate to whatever raised the event.
			Logger.Logger.GetLogger(this).Debug("TellUserMobileInstalledSuccessfullyAndNoNeedToInstallAnyDriverAnyMore===>");
			try
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("deviceLink", this.deviceLink);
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
		public void ConfirmUsbDebugOpen()
		{
			Logger.Logger.GetLogger("USBdebug是打开的，所以界面要求用户确认。也就是说点击intallUsbDriver按钮将接着明白USBDriver是要强制安装的==>").Info("调用NotifyUserSureUsbDebugOpen通知驱动安装开始");
			// With no connector attached, the call is skipped and only the two log lines are
			// written.
			this.connector?.NotifyUserSureUsbDebugOpen();
			Logger.Logger.GetLogger("USBdebug是打开的，所以界面要求用户确认。也就是说点击intallUsbDriver按钮将接着明白USBDriver是要强制安装的==>").Info("驱动安装结束可以进入adb");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReinstallUsbDriver()
		{
			Logger.Logger.GetLogger("=================手机机型不支持USbDebug设置，直接点击一种brand===>").Info("开始调用ReInstallUsbDriver");
			// This is a no-op apart from logging when the connector is null, for example after a
			// USB removal has detached it.
			this.connector?.ReInstallUsbDriver();
			Logger.Logger.GetLogger("=================手机机型不支持USbDebug设置，直接点击一种brand===>").Info("ReInstallUsbDriver调用结束");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReinstallAdbDriver()
		{
			Logger.Logger.GetLogger("===========================ADB驱动安装问题，点击重新安装Adb驱动按钮====>").Info("开始调用ReInstallAdbDriver");
			// This is forwarded to the connector as is; the result comes back later through the
			// ADB driver begin/end events handled above.
			this.connector?.ReInstallAdbDriver();
			Logger.Logger.GetLogger("===========================ADB驱动安装问题，点击重新安装Adb驱动按钮====>").Info("ReInstallAdbDriver调用结束");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RestartAdbServer()
		{
			Logger.Logger.GetLogger("===========================ADB启动问题，点击重新启动Adb=======>").Info("开始调用重启ADB");
			// This has the same null behaviour as the other action methods, and any exception from
			// the connector propagates to the caller.
			this.connector?.ReStartAdbServer();
			Logger.Logger.GetLogger("===========================ADB启动问题，点击重新启动Adb=======>").Info("end调用重启ADB");
		}
	}
}
