/*
 * Classifies USB devices reported by USBClient as iPhone, Android or Unknown and raises
 * UsbConnected or UsbDisconnected for them. The single instance is built by the static
 * constructor, which loads a list of skipped instance ids and attaches to USBClient's add and
 * remove events before Start is called. That list lives in a text file in the user's Personal
 * folder; a marker file in the application folder records that it has been built, and while the
 * marker is absent unknown devices are added to it. Start and Stop run USBClient and, for one
 * client type only, ConnectedCountManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using MobileUtil2;

namespace MobileSentry;

public class DetectDeviceType
{
	/// <summary>
	/// GetDeviceType compares the vendor id against this same value, written as a literal, ignoring
	/// case.
	/// </summary>
	public const string APPLE_VID = "05AC";

	private const string FILE_NAME = "local_usb_device_cache.velrinix";

	private EventHandler<UsbConnectedEventArgs> UsbConnectedEvent;

	private EventHandler<UsbDisconnectedEventArgs> UsbDisconnectedEvent;

	private string localDeviceCacheFile;

	/// <summary>
	/// Instance ids of devices to skip; filled at construction and appended by AddOtherDevice with
	/// no lock.
	/// </summary>
	private List<string> otherList;

	private ClientUtils.VersionInfo _versionInfo;

	public static DetectDeviceType Instance;

	/// <summary>
	/// Each accessor reads the delegate, builds the combined or reduced one and swaps it in only if
	/// the field is unchanged, retrying otherwise, so concurrent subscribers do not lose each
	/// other's handlers.
	/// </summary>
	public event EventHandler<UsbConnectedEventArgs> UsbConnected
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		add
		{
			EventHandler<UsbConnectedEventArgs> eventHandler = UsbConnectedEvent;
			EventHandler<UsbConnectedEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<UsbConnectedEventArgs> value2 = (EventHandler<UsbConnectedEventArgs>)Delegate.Combine(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref UsbConnectedEvent, value2, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		remove
		{
			EventHandler<UsbConnectedEventArgs> eventHandler = UsbConnectedEvent;
			EventHandler<UsbConnectedEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<UsbConnectedEventArgs> value2 = (EventHandler<UsbConnectedEventArgs>)Delegate.Remove(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref UsbConnectedEvent, value2, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}
	}

	/// <summary>
	/// Same compare-exchange loop as UsbConnected, for the disconnected handler list.
	/// </summary>
	public event EventHandler<UsbDisconnectedEventArgs> UsbDisconnected
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		add
		{
			EventHandler<UsbDisconnectedEventArgs> eventHandler = UsbDisconnectedEvent;
			EventHandler<UsbDisconnectedEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<UsbDisconnectedEventArgs> value2 = (EventHandler<UsbDisconnectedEventArgs>)Delegate.Combine(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref UsbDisconnectedEvent, value2, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		remove
		{
			EventHandler<UsbDisconnectedEventArgs> eventHandler = UsbDisconnectedEvent;
			EventHandler<UsbDisconnectedEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<UsbDisconnectedEventArgs> value2 = (EventHandler<UsbDisconnectedEventArgs>)Delegate.Remove(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref UsbDisconnectedEvent, value2, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private DetectDeviceType()
	{
		// Only the existence of this marker file is ever checked; its contents are not read.
		localDeviceCacheFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "local_usb_device_cache.velrinix");
		_versionInfo = ClientUtils.VersionInfo.GetCurrentVersionInfo();
		// Loaded before subscribing so the first add event already sees the skip list.
		otherList = LoadOtherDevices();
		USB.USBClient.GetInstance();
		USB.USBClient instance = USB.USBClient.GetInstance();
		instance.DeviceAddEvent += OnDeviceAdded;
		instance.DeviceRemoveEvent += OnDeviceRemoved;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDeviceAdded(object s, EventArgs e)
	{
		USB.USBDevice device = (e as USB.DeviceEventArgs).Device;
		// Skipped devices raise no connected event, but their removal still raises
		// UsbDisconnected.
		if (otherList.Contains(device.InstanceId))
		{
			Logger.Logger.GetLogger(this).DebugFormat("USB:{0}自动跳过,设备被屏蔽.", device.InstanceId);
			return;
		}
		UsbDeviceType deviceType = GetDeviceType(device);
		if (deviceType.UsbTypeMode != UsbDeviceTypeEnum.Unknown)
		{
			// Before the event is raised, a recognized phone may cause the other attached devices
			// to be added to the skip list.
			CacheOtherDevices(device);
			OnUsbConnected(deviceType.UsbTypeMode, device, deviceType.IsUsbDebug);
		}
		else if (!File.Exists(localDeviceCacheFile) && !device.InstanceId.Contains("MI_0"))
		{
			// Unknown devices go on the skip list only while the marker file is absent and the
			// instance id does not contain "MI_0"; once the marker exists they are neither raised
			// nor recorded.
			AddOtherDevice(device.InstanceId);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDeviceRemoved(object s, EventArgs e)
	{
		USB.USBDevice device = (e as USB.DeviceEventArgs).Device;
		// Raised for every removal without classifying, so listeners must tolerate devices they
		// never saw connect.
		OnUsbDisconnected(device);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public UsbDeviceType GetDeviceType(USB.USBDevice usbDevice)
	{
		AssistantDataProvider.PhoneInfo phoneInfo = default(AssistantDataProvider.PhoneInfo);
		if (string.Compare(usbDevice.VID, "05AC", true) == 0)
		{
			if (Tools.ApplePidManager.GetInstance().CheckContainCurrenPid(usbDevice.PID))
			{
				return new UsbDeviceType(usbDevice, UsbDeviceTypeEnum.iPhone);
			}
			if (USB.UsbDeviceManager.GetInstance().CheckAppleMobile(usbDevice))
			{
				// Saving the PID makes the next connect of the same PID match at the first Apple
				// check.
				Tools.ApplePidManager.GetInstance().AddApplePidToFile(usbDevice.PID);
				return new UsbDeviceType(usbDevice, UsbDeviceTypeEnum.iPhone);
			}
		}
		phoneInfo = AssistantDataProvider.LocalDataProvider.getInstance().getPhoneInfo(usbDevice.HId, null);
		if ((object)phoneInfo != null && (object)phoneInfo != AssistantDataProvider.PhoneInfo.NOT_SUPPORTED_PHONEINFO)
		{
			return new UsbDeviceType(usbDevice, UsbDeviceTypeEnum.Android)
			{
				IsUsbDebug = true
			};
		}
		if (usbDevice.IsAdbDevice)
		{
			return new UsbDeviceType(usbDevice, UsbDeviceTypeEnum.Android)
			{
				IsUsbDebug = true
			};
		}
		if (InfOperater.Operater.GetInstance().GetDriverPathAndInstall(AppDomain.CurrentDomain.BaseDirectory + "Driver\\APKDriver.inf.lx", usbDevice.HId) != null)
		{
			return new UsbDeviceType(usbDevice, UsbDeviceTypeEnum.Android)
			{
				IsUsbDebug = true
			};
		}
		// The only branch that reports Android with IsUsbDebug false.
		if (USB.UsbDeviceManager.GetInstance().CheckAndroidMobile(usbDevice))
		{
			return new UsbDeviceType(usbDevice, UsbDeviceTypeEnum.Android)
			{
				IsUsbDebug = false
			};
		}
		return new UsbDeviceType(usbDevice, UsbDeviceTypeEnum.Unknown);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void OnUsbConnected(UsbDeviceTypeEnum usbType, USB.USBDevice usbDevice, bool isUsbDebug)
	{
		// Copying to a local first means an unsubscribe between the null check and the call cannot
		// leave a null delegate to invoke.
		EventHandler<UsbConnectedEventArgs> usbConnectedEvent = UsbConnectedEvent;
		if (usbConnectedEvent != null)
		{
			usbConnectedEvent(this, new UsbConnectedEventArgs(usbType, usbDevice)
			{
				IsUsbDebug = isUsbDebug
			});
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void OnUsbDisconnected(USB.USBDevice usbDevice)
	{
		EventHandler<UsbDisconnectedEventArgs> usbDisconnectedEvent = UsbDisconnectedEvent;
		if (usbDisconnectedEvent != null)
		{
			usbDisconnectedEvent(this, new UsbDisconnectedEventArgs(usbDevice));
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private List<string> LoadOtherDevices()
	{
		List<string> list = new List<string>();
		try
		{
			// If the skip-list file is missing, the marker is deleted too, so the list gets
			// rebuilt from scratch on the next recognized phone.
			string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "apk-facebook.keystore");
			if (!File.Exists(text))
			{
				if (File.Exists(localDeviceCacheFile))
				{
					File.Delete(localDeviceCacheFile);
				}
				return list;
			}
			using StreamReader streamReader = new StreamReader(text);
			string text2 = null;
			while ((text2 = streamReader.ReadLine()) != null)
			{
				// Duplicate lines and any line containing "USB" are left out of the list.
				if (!list.Contains(text2) && !text2.Contains("USB"))
				{
					list.Add(text2);
				}
			}
		}
		catch (Exception value)
		{
			// On a read error the entries read so far are still returned.
			Logger.Logger.GetLogger(this).Error((object)"读取其他设备发生错误", value);
		}
		return list;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddOtherDevice(string instanceId)
	{
		try
		{
			// Each new id is added in memory and appended to the file once; repeats are ignored.
			if (!otherList.Contains(instanceId))
			{
				otherList.Add(instanceId);
				using StreamWriter streamWriter = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "apk-facebook.keystore"), true);
				streamWriter.WriteLine(instanceId);
			}
		}
		catch (Exception value)
		{
			Logger.Logger.GetLogger(this).Error((object)"设置其他设备发生错误", value);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CacheOtherDevices(USB.USBDevice currentDevice)
	{
		try
		{
			// Runs only when the marker is missing or the list is empty; then every attached
			// device whose vendor id differs from the phone's is skipped, e.g. a second device
			// with the phone's vendor id stays allowed.
			if (File.Exists(localDeviceCacheFile) && otherList.Count != 0)
			{
				return;
			}
			foreach (USB.USBDevice device in USB.USBClient.getDeviceList())
			{
				if (currentDevice.VID != device.VID)
				{
					AddOtherDevice(device.InstanceId);
				}
			}
			using StreamWriter streamWriter = new StreamWriter(localDeviceCacheFile, true);
			// Appended on every run, so the marker can hold repeated lines; only its existence
			// matters.
			streamWriter.WriteLine("整理过USB设备");
		}
		catch (Exception value)
		{
			Logger.Logger.GetLogger(this).Error((object)("设置其他设备发生错误尝试保存到:" + localDeviceCacheFile), value);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Start()
	{
		try
		{
			// Any exception here is swallowed without logging, so a failed start leaves no trace.
			USB.USBClient.GetInstance().start();
			// Duration tracking runs only for the Yasme client type.
			if (_versionInfo.ClientTypeMode == Tools.ClientTypeMode.Yasme)
			{
				ConnectedCountManager.Instance.Start();
			}
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Stop()
	{
		try
		{
			USB.USBClient.GetInstance().stop();
			if (_versionInfo.ClientTypeMode == Tools.ClientTypeMode.Yasme)
			{
				ConnectedCountManager.Instance.Stop();
			}
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static DetectDeviceType()
	{
		// Runs on first use of the type, which is when the USBClient handlers are attached.
		Instance = new DetectDeviceType();
	}
}
