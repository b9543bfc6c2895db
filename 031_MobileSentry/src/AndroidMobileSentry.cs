using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using MobileConnector;
using MobileUtil2;
using NewAndroidConnection;
using USB;

namespace MobileSentry;

/// <summary>
/// Queues every connected Android device by USB id but exposes one at a time; when the active one
/// goes away, the next one in the queue is promoted.
/// </summary>
public class AndroidMobileSentry : MobileSentry
{
	private List<UsbConnectedEventArgs> _usbConnectedEventArgs;

	private AndroidMobile androidMobile;

	private AndroidMobileConnector connector;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public AndroidMobileSentry()
	{
		_usbConnectedEventArgs = new List<UsbConnectedEventArgs>();
		DetectDeviceType.Instance.UsbConnected += HandleUsbConnected;
		DetectDeviceType.Instance.UsbDisconnected += HandleUsbDisconnected;
		connector = new AndroidMobileConnector();
		connector.OnMobileRemoveEvent += HandleMobileRemoved;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleUsbDisconnected(object s, UsbDisconnectedEventArgs e)
	{
		// Only drops the queued entry; the active mobile is released through the connector's
		// remove event.
		_usbConnectedEventArgs.RemoveAll((UsbConnectedEventArgs item) => item.UsbDevice.USB_ID == e.UsbDevice.USB_ID);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleUsbConnected(object s, UsbConnectedEventArgs e)
	{
		// Duplicate connect events for the same USB id are ignored.
		if (e.UsbDeviceTypeEnum == UsbDeviceTypeEnum.Android && !ContainsUsbId(e.UsbDevice.USB_ID))
		{
			_usbConnectedEventArgs.Add(e);
			if (androidMobile == null)
			{
				AddMobile(e);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddMobile(UsbConnectedEventArgs e)
	{
		AndroidMobile androidMobile = new AndroidMobile(connector);
		androidMobile.USB_ID = e.UsbDevice.USB_ID;
		// The single connector is reused, so its device info and debug flag are overwritten for
		// each promoted phone.
		connector.DeviceInfo = new DeviceInfo
		{
			UsbClient = USB.USBClient.GetInstance(),
			UsbId = e.UsbDevice.USB_ID
		};
		connector.IsOpenUsbDebug = e.IsUsbDebug;
		this.androidMobile = androidMobile;
		onMobileAdd(this, this.androidMobile);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool ContainsUsbId(string usbid)
	{
		return _usbConnectedEventArgs.Find((UsbConnectedEventArgs item) => item.UsbDevice.USB_ID == usbid) != null;
	}

	public override void Start()
	{
		DetectDeviceType.Instance.Start();
	}

	public override void Stop()
	{
		try
		{
			DetectDeviceType.Instance.UsbConnected -= HandleUsbConnected;
			DetectDeviceType.Instance.UsbDisconnected -= HandleUsbDisconnected;
			DetectDeviceType.Instance.Stop();
			if (connector != null)
			{
				connector.OnMobileRemoveEvent -= HandleMobileRemoved;
			}
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleMobileRemoved(AndroidMobileConnector _)
	{
		// Kept in a local because the field is nulled before the queued removal notice runs.
		AndroidMobile copyOFandroidMobile = androidMobile;
		_usbConnectedEventArgs.RemoveAll((UsbConnectedEventArgs item) => item.UsbDevice.USB_ID == copyOFandroidMobile.USB_ID);
		androidMobile = null;
		// Removal is reported on a pool thread, so listeners may see it after the next device's
		// add.
		ThreadPool.QueueUserWorkItem(delegate
		{
			onMobileRemove(this, copyOFandroidMobile);
		});
		if (_usbConnectedEventArgs.Count > 0)
		{
			// Promotes the oldest queued device; its entry stays in the queue until it is removed.
			AddMobile(_usbConnectedEventArgs[0]);
		}
	}
}
