/*
 * Queues messages delivered to one port id so another thread can take them with a blocking wait.
 * onMessageReceived enqueues under mLock and pulses waiters. wait returns a queued message at
 * once, or else waits once on the same monitor, for up to ms milliseconds or without limit for
 * INDEFINITELY.
 */
using System.Collections.Generic;

using Tools;

namespace MessagePortLib
{
    public class WaitingMessageListener : MessageListener, MessagePortListener, DiscardableListener
    {
        public const int INDEFINITELY = -1;

        private object mLock;
        private Queue<JsonMessage> mReceivedMessageQueue;

        public WaitingMessageListener(string portId) : base(portId)
        {
            mLock = new object();
            mReceivedMessageQueue = new Queue<JsonMessage>();
        }

        public JsonMessage wait(int ms)
        {
            lock (mLock)
            {
                if (mReceivedMessageQueue.Count > 0)
                {
                    return mReceivedMessageQueue.Dequeue();
                }

                // Waits a single time: if woken by a timeout, by the DISACTIVED pulse, or after
                // another waiter took the message first, the queue is empty and null is returned.
                if (ms == INDEFINITELY)
                {
                    System.Threading.Monitor.Wait(mLock);
                }
                else
                {
                    System.Threading.Monitor.Wait(mLock, ms);
                }

                if (mReceivedMessageQueue.Count > 0)
                {
                    return mReceivedMessageQueue.Dequeue();
                }
                return null;
            }
        }

        public override void onMessageReceived(JsonMessage msg)
        {
            lock (mLock)
            {
                mReceivedMessageQueue.Enqueue(msg);
                System.Threading.Monitor.PulseAll(mLock);
            }
        }

        public void onStateChanged(MessagePortState state)
        {
            // Deactivation wakes all waiters without a message, so their wait returns null.
            if (state == MessagePortState.DISACTIVED)
            {
                lock (mLock)
                {
                    System.Threading.Monitor.PulseAll(mLock);
                }
            }
        }
    }
}
