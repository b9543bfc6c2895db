using USBUtil;

namespace USBUtil
{
	/// <summary>
	/// Implementations receive one callback per device added or removed.
	/// </summary>
	public interface OnDevicesChangeListener
	{
		void onAddDevice(USBUtil_USBDevice device);

		void onRemoveDevice(USBUtil_USBDevice device);
	}
}
