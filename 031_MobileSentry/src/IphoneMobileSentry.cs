using MobileConnector;
using MobileUtil2;

namespace MobileSentry;

/// <summary>
/// Tracks a single iPhone at a time; a second iPhone plugged in while one is held is ignored.
/// </summary>
public class IphoneMobileSentry : MobileSentry
{
	private MobileUtil2.IphoneMobile IphoneMobile;

	private IphoneMobileConnector _iphoneConnector;

	private string USBID;

	public IphoneMobileSentry()
	{
		USBID = string.Empty;
		DetectDeviceType.Instance.UsbConnected += HandleUsbConnected;
		DetectDeviceType.Instance.UsbDisconnected += HandleUsbDisconnected;
		_iphoneConnector = new IphoneMobileConnector();
	}

	private void HandleUsbConnected(object s, UsbConnectedEventArgs e)
	{
		if (e.UsbDeviceTypeEnum == UsbDeviceTypeEnum.iPhone && IphoneMobile == null)
		{
			IphoneMobile = new MobileUtil2.IphoneMobile(_iphoneConnector);
			IphoneMobile.USB_ID = e.UsbDevice.USB_ID;
			USBID = e.UsbDevice.USB_ID;
			onMobileAdd(this, IphoneMobile);
		}
	}

	private void HandleUsbDisconnected(object s, UsbDisconnectedEventArgs e)
	{
		// Matches by VID and by the stored id being part of HId. While no iPhone is held, USBID is
		// empty and every Apple device matches.
		if (string.Compare(e.UsbDevice.VID, "05AC", true) == 0 && e.UsbDevice.HId.Contains(USBID))
		{
			_iphoneConnector.OnUsbDeviceRemove();
			onMobileRemove(this, IphoneMobile);
			IphoneMobile = null;
			USBID = string.Empty;
		}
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
			if (_iphoneConnector != null)
			{
				_iphoneConnector.Stop();
				// Once nulled, the connector is not rebuilt, so this sentry cannot be restarted: it
				// no longer listens to the USB.
				_iphoneConnector = null;
			}
			IphoneMobile = null;
		}
		catch
		{
		}
	}
}
