/*
 * Remembers when a USB device connected and, on disconnect, reports the connection span in the
 * background. SubmitConnectedDuration queues a thread-pool item that reads the end time, drops
 * spans under 30 seconds, looks up vendor and model for the USB id and sends an HTTP GET carrying
 * the device, user and time details. Any failure is logged and not rethrown.
 */
using System;

namespace MobileSentry {
    public class ConnectedCount {
        // Properties
        public string UsbId { get; private set; }

        // Fields
        DateTime connectedTime;

        public ConnectedCount(string usbId) {
            this.UsbId = usbId;
            // Start time uses local time, as does the end time, so both query values are in the
            // same clock.
            connectedTime = DateTime.Now;
        }

        /// <summary>
        /// 通过PHP上传到后台数据库
        /// </summary>
        public void SubmitConnectedDuration() {
            // Returns at once; the end time is read only when the pool runs the item, so a queue
            // delay lengthens the reported span.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(calcDuration));
        }

        private void calcDuration(object obj) {
            var currentTime = DateTime.Now;
            //连线时间超过30秒的才会上传后台
            var duration = currentTime - connectedTime;
            // A span of 29.9 seconds returns with no upload; 30.0 seconds goes on.
            if (duration.TotalSeconds < 30) return;

            try {
                // Left empty when phone info is missing or unsupported, so the vendor and model
                // keys are still sent with no value.
                string vendor = string.Empty;
                string model = string.Empty;
                var phoneinfo = AssistantDataProvider.LocalDataProvider.getInstance().getPhoneInfo(this.UsbId, null);
                if (phoneinfo != null && phoneinfo != AssistantDataProvider.PhoneInfo.NOT_SUPPORTED_PHONEINFO && phoneinfo.mobileInfo != null) {
                    vendor = phoneinfo.mobileInfo.VENDOR_NAME;
                    model = phoneinfo.mobileInfo.MODEL_NAME;
                }

                var info = Tools.MonitorInfo.GetInstance();

                const string url_statistics = "http://stats.example/mobile/device_record/log.php";
                var url_statistics_params = string.Format("?p={0}" +
                    "&mac={1}&guid={2}" +
                    "&vendor={3}&model={4}&usb={5}" +
                    "&start={6}&end={7}",
                    info.DeviceId, info.MacAddress, info.UserId,
                    vendor, model, this.UsbId, connectedTime.ToString("yyyy-MM-dd HH:mm:ss"), currentTime.ToString("yyyy-MM-dd HH:mm:ss")
                );
                System.Net.WebClient wc = new System.Net.WebClient();
                // The response body is ignored; the request is made only to deliver the query
                // string.
                wc.DownloadString(string.Format("{0}{1}", url_statistics, url_statistics_params));
            }
            catch (Exception ex) {
                // Catching here keeps an exception from escaping the thread-pool callback, which
                // would end the process.
                Logger.Logger.GetLogger(this).Error("upload connected duration info exception.", ex);
            }
        }
    }
}
