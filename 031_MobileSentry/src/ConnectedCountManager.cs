/*
 * Times USB phone connections for duration reporting. Start attaches to
 * DetectDeviceType.Instance's connected and disconnected events; each classified connect adds a
 * ConnectedCount keyed by USB id, and the matching disconnect removes it and submits its duration.
 * Stop detaches the handlers and discards open records without submitting them. The list and the
 * started flag are changed only under syncObj.
 */
using System;
using System.Collections.Generic;

namespace MobileSentry {
    public class ConnectedCountManager {
        /// <summary>
        /// DetectDeviceType.Start and Stop use this shared instance.
        /// </summary>
        public static ConnectedCountManager Instance = new ConnectedCountManager();

        private List<ConnectedCount> connectingList;
        private object syncObj;
        volatile bool isStarted;

        public ConnectedCountManager() {
            this.connectingList = new List<ConnectedCount>();
            this.syncObj = new object();
        }

        public void Start() {
            lock (syncObj) {
                // A second Start returns early, so the handlers are never attached twice.
                if (isStarted) return;
                isStarted = true;

                DetectDeviceType.Instance.UsbConnected += new EventHandler<UsbConnectedEventArgs>(OnUsbConnected);
                DetectDeviceType.Instance.UsbDisconnected += new EventHandler<UsbDisconnectedEventArgs>(OnUsbDisconnected);
            }
        }

        public void Stop() {
            lock (syncObj) {
                if (!isStarted) return;
                isStarted = false;

                // Devices still connected at Stop lose their records and report no duration.
                this.connectingList.Clear();

                DetectDeviceType.Instance.UsbConnected -= new EventHandler<UsbConnectedEventArgs>(OnUsbConnected);
                DetectDeviceType.Instance.UsbDisconnected -= new EventHandler<UsbDisconnectedEventArgs>(OnUsbDisconnected);
            }
        }

        private void OnUsbConnected(object sender, UsbConnectedEventArgs e) {
            lock (syncObj) {
                // Unknown devices get no record, so their later disconnect finds nothing and
                // submits nothing.
                if (e.UsbDeviceTypeEnum != UsbDeviceTypeEnum.Unknown) {
                    // A repeated connect for the same USB id keeps the first record, so the span
                    // runs from the first connect.
                    if (this.connectingList.Find(x => x.UsbId == e.UsbDevice.USB_ID) == null) {
                        this.connectingList.Add(new ConnectedCount(e.UsbDevice.USB_ID));
                    }
                }
            }
        }

        private void OnUsbDisconnected(object sender, UsbDisconnectedEventArgs e) {
            lock (syncObj) {
                var connectedCount = this.connectingList.Find(x => x.UsbId == e.UsbDevice.USB_ID);
                if (connectedCount != null) {
                    // Removed before submitting, so a second disconnect event for the id finds
                    // nothing and cannot submit twice.
                    this.connectingList.Remove(connectedCount);
                    connectedCount.SubmitConnectedDuration();
                }
            }
        }
    }
}
