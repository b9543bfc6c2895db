/*
 * Connects a client to a device agent over adb: outgoing messages go through MessageSender, and
 * incoming ones arrive from a MessageReceiver that calls back onMessageReceived and onExit. The
 * lifecycle calls active, disactive, send and onExit are delegated to the current MessagePortState
 * under stateSyncObject, and the states call back into the internal methods here to start or stop
 * receiving and to assign State. Incoming messages are dispatched by their portId field to one
 * registered IMessageListener, while state changes go to every MessagePortListener. Listeners
 * flagged as discarded are removed only when the next message or state change passes through.
 */
using System;
using Adb;
using Tools;
using Logger;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MessagePortLib
{
    public class MessagePort : MessageReceiverListener, DiscardableListener
    {
        public const string FILTER = "MessagePort";
        public const string PORT_ID = "portId";
        /// <summary>The broadcast action of the messages between the client and the phone's agent.</summary>
        public const string ACTION_MESSAGE = "messageport.intent.action.MESSAGE";

        /// <summary>
        /// Runs the active test before handing out the port; a null result means the agent did not
        /// answer correctly, and by then the port has been put back to DISACTIVED.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessagePort build(AdbClient adbClient, MessageSender sender)
        {
            MessagePort port = new MessagePort(adbClient, sender);
            if (port.activeTest()) {
                return port;
            }
            return null;
        }

        private object messageListenerListLock = new object();
        /// <summary>
        /// Keyed by port id, so there is one listener per id.
        /// </summary>
        private Dictionary<string, IMessageListener> messageListenerList = new Dictionary<string, IMessageListener>();

        private object portListenerListLock = new object();
        /// <summary>
        /// Kept free of duplicates by addPortListener; each entry is notified on every State
        /// assignment.
        /// </summary>
        private List<MessagePortListener> portListenerList = new List<MessagePortListener>();

        private object waitingListenerListLock = new object();
        private List<WaitingMessageListener> waitingListenerList = new List<WaitingMessageListener>();

        private string deviceId;
        private AdbClient client;
        private MessageSender sender;
        private MessageReceiver receiver;
        private MessagePortState state;

        public MessagePortState State {
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get {
                return this.state;
            }
            // The new state's enter runs first, then the port listeners are notified. The states
            // assign this while the caller of active, disactive, send or onExit holds
            // stateSyncObject, so onStateChanged runs inside that lock too.
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set {
                this.state = value;
                this.state.enter(this);
                this.notifyStateChanged(this.state);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public MessagePort(AdbClient client, MessageSender sender)
        {
            this.deviceId = client.SerialNumber;
            this.client = client;
            this.sender = sender;
            this.receiver = new MessageReceiver(deviceId, FILTER);
            // Assigned to the field directly, so neither enter nor the port listeners are invoked
            // for the initial state.
            this.state = MessagePortState.DISACTIVED;
        }
        /// <summary>
        /// Serializes every call into the state object, so a transition and a send cannot
        /// interleave.
        /// </summary>
        private object stateSyncObject = new object();
        private const string ACTIVE_TEST_MAGIC = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/=ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/=";

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool activeTest()
        {
            if (!ConfigInfo.getValue<bool>(ConfigInfo.IS_ACTIVE_TEST_NEED)) {
                //ignore active test, or it is too long time.
                return true;
            }
            bool ret = false;
            // Activating first clears the device log and starts the receiver, so the reply to the
            // test message can come back through onMessageReceived to the waiting listener.
            this.active();
            JsonMessage activeTestMsg = new JsonMessage() { {FILTER, (string)ConfigInfo.ACTIVE_TEST_FILTER } };//Special message type for active test only.
            String nextportId = this.sender.nextPortId();
            // Registered under a freshly allocated port id so the reply is routed to this listener
            // only.
            WaitingMessageListener waitingMsgListener = new WaitingMessageListener(nextportId);
            addWaitingListener(waitingMsgListener);
            // Up to 500 attempts, each sending the test message again and then calling wait(50);
            // if a reply arrives on the third attempt, only three messages have been sent.
            int waitingLoop = 500;
            try {
                while (waitingLoop-- > 0) {
                    activeTestMsg[PORT_ID] = nextportId;
                    this.send(nextportId, activeTestMsg);
                    JsonMessage resp = waitingMsgListener.wait(50);
                    if (resp != null) {
                        // Only a reply with type TYPE_REQ and verb ACTIVE_TEST_ANSCER passes; any
                        // other reply on this port id ends the loop at once with failure instead
                        // of retrying.
                        if (resp[MessageSender.KEY_TYPE] == MessageSender.TYPE_REQ && resp[MessageSender.KEY_VERB] == MessageSender.ACTIVE_TEST_ANSCER) {
                            ret = true;
                            break;
                        }
                        //other message, incorrect response.
                        ret = false;
                        break;
                    }
                }
            } finally {
                //try to set discard flag in case this temporary object is not release, and it will occupied memory.
                waitingMsgListener.IsDiscarded = true;
                // Also runs when send or wait throws, so an exception inside the loop leaves the
                // port disactivated as well.
                if (!ret) {
                    this.disactive();
                }
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void active()
        {
            lock (this.stateSyncObject) {
                this.State.active(this);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void disactive()
        {
            lock (this.stateSyncObject) {
                this.State.disactive(this);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void send(string id, JsonMessage msg)
        {
            // Overwrites PORT_ID on the caller's message object, so the routing id always comes
            // from the id argument.
            msg[PORT_ID] = id;
            lock (this.stateSyncObject) {
                // In DISACTIVED this throws DisactivedException; in ACTIVED it forwards to
                // sendToDevice, which may throw the adb-derived exceptions.
                this.State.send(this, msg);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void onExit(object exitCode)
        {
            lock (this.stateSyncObject) {
                this.State.onReceiverExit(this, exitCode);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void addMessageListener(IMessageListener listener)
        {
            var portId = listener.getPortId();
            lock (messageListenerListLock) {
                // Indexer assignment, so registering under an existing port id silently replaces
                // the previous listener.
                messageListenerList[portId] = listener;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void addPortListener(MessagePortListener listener)
        {
            lock (portListenerListLock) {
                if (!portListenerList.Contains(listener)) {
                    this.portListenerList.Add(listener);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void addWaitingListener(WaitingMessageListener listener)
        {
            //smart enough to auto remove the nouse listener in other place.
            this.addMessageListener(listener);
            // A waiting listener receives both the messages for its port id and the state changes;
            // once its IsDiscarded is set, it is dropped from each list the next time a message or
            // state change is processed.
            this.addPortListener(listener);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void addListeningHandler(string portId, Action<JsonMessage> listeningHandler)
        {
            DefaultMessageListener defaultMsgListener = new DefaultMessageListener(portId, listeningHandler);
            this.addMessageListener(defaultMsgListener);
        }


        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void notifyStateChanged(MessagePortState o)
        {
            //                notify to every MessagePortListener.
            lock (portListenerListLock) {
                //remove discard listener
                this.portListenerList.RemoveAll((listener) => {
                    return listener.IsDiscarded == true;
                });
                this.portListenerList.ForEach((listener) => {
                    listener.onStateChanged(o);
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal void startReceiving()
        {
            // The port registers itself with the receiver, so received messages come back to
            // onMessageReceived and exits come back to onExit.
            this.receiver.addListener(this);
            this.receiver.start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal void stopReceivingThread()
        {
            if (this.receiver != null) {
                // The flag is set on the port itself, which is the receiver's listener; afterwards
                // the receiver field is null, so the guard makes repeated calls do nothing.
                this.IsDiscarded = true;//set discard flag to receiver.
                Logger.Logger.GetLogger("MessagePort").Debug("Stopping the receiver thread.");
                this.receiver.stop();
                Logger.Logger.GetLogger("MessagePort").Debug("The receiver thread has been stopped");
                this.receiver = null;
            }
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal void restartReceiving()
        {
            // Reuses the existing receiver and its listener registration instead of creating a new
            // one.
            this.receiver.start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void StopReceiving()
        {
            this.stopReceivingThread();
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void sendStopMessage(string portId, string reason)
        {
            JsonMessage msg = new JsonMessage() {
                {MessageSender.KEY_TYPE, MessageSender.TYPE_REQ},
                {PORT_ID, portId},
                {MessageSender.KEY_REASON, reason},
            };
            sendToDevice(msg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal void sendToDevice(JsonMessage msg)
        {
            BroadcastErrno errno;
            // A failed send is turned into an exception by processAdbErrnoException.
            if (!this.sender.send(msg, out errno)) {
                processAdbErrnoException<bool>(errno);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal void clearLogOnDevice()
        {
            ClearLogErrno errno;
            if (!this.client.clearLog(out errno)) {
                processAdbErrnoException<int>(errno);
            }
        }

        /// <summary>
        /// Never returns normally: DEVICE_NOT_FOUND becomes NotConnectedException, and every other
        /// code becomes TemporaryNotAvailableException carrying the errno; the type parameter only
        /// supplies a return type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private static T processAdbErrnoException<T>(AdbErrno o)
        {
            if (o.Code == AdbErrno.DEVICE_NOT_FOUND) {
                throw new MessagePortException.NotConnectedException();
            } else {
                throw new MessagePortException.TemporaryNotAvailableException(o);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void onMessageReceived(JsonMessage msg)
        {
            // dispatch message to listener.
            if (ConfigInfo.getValue<bool>(ConfigInfo.PRINT_MESSAGE)) {
                Logger.Logger.GetLogger(this).DebugFormat(@"JsonMessage: ""{0}""", msg);
            }

            String portId = null;
            lock (messageListenerListLock) {
                //remove discard listener
                List<String> discardIdList = new List<string>();
                // Ids are collected first and removed afterwards because a Dictionary cannot be
                // modified while it is being enumerated.
                foreach (KeyValuePair<String, IMessageListener> item in this.messageListenerList) {
                    if (item.Value.IsDiscarded) {
                        discardIdList.Add(item.Key);
                    }
                }
                foreach (String discardId in discardIdList) {
                    this.messageListenerList.Remove(discardId);
                }

                //dispatch the received message.
                if (msg.ContainsKey(PORT_ID)) {
                    portId = msg[PORT_ID];
                    if (this.messageListenerList.ContainsKey(portId)) {
                        // The listener runs inside messageListenerListLock, so addMessageListener
                        // calls from other threads wait until it returns.
                        this.messageListenerList[portId].onMessageReceived(msg);
                    } else {
                        //no one want this message, just active call stop.
                        try {
                            // For an unknown port id, the device is asked to stop that port; a
                            // MessagePortException here is logged and swallowed, so later messages
                            // are still dispatched.
                            sendStopMessage(portId, ConfigInfo.NOBODY_WANTED_ANY_MORE);
                        } catch (MessagePortException e) {
                            Logger.Logger.GetLogger(this).Info(string.Format(@"Cannot stop port because of the exception. ""{0}""", msg), e);
                        }

                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public string nextPortId()
        {
            // The sender allocates the ids that serve as routing keys for the listeners.
            return this.sender.nextPortId();
        }

        private bool isDiscarded = false;
        public bool IsDiscarded {
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get {
                return isDiscarded;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] 
            set {
                isDiscarded = value;
            }
        }
    }
}
