/*
 * Callback contract that receives a USB device when one is added or removed.
 */
using USBUtil;

namespace USBUtil
{
	public interface OnDevicesChangeListener
	{
		void onAddDevice(USB.USBDevice device);

		void onRemoveDevice(USB.USBDevice device);
	}
}
