/*
 * Listens for broadcast messages on one device by keeping an adb shell running that dumps activity
 * broadcast receivers for the message action and a given receiver name, and turns matching output
 * into JsonMessage objects for registered listeners. start creates the shell and wires its output,
 * error and exit events. Output is matched with a regex and deserialized from JSON; error text
 * reporting no device stops the receiver, and a shell exit stops it as temporarily unavailable.
 * Each stop path goes through temporaryStop under mLock, which clears the shell and passes the
 * exit code to listeners. Listeners marked discarded are pruned before each notification.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

using Adb;
using Logger;
using Tools;

using Newtonsoft.Json;

namespace MessagePortLib
{
    public class MessageReceiver
    {
        /// <summary>
        /// Exit codes handed to listeners' onExit: an explicit stop, no device found, or the shell
        /// ending for any other reason.
        /// </summary>
        public static readonly Object EXIT_STOP = "EXIT_STOP";
        public static readonly Object EXIT_DEVICE_NOT_FOUND = "EXIT_DEVICE_NOT_FOUND";
        public static readonly Object EXIT_TEMPORARY_NOT_AVAILABLE = "EXIT_TEMPORARY_NOT_AVAILABLE";

        private string mSerialNumber;
        private string mFilter;

        private Object mLock;
        private LivingShell mShell;

        /// <summary>
        /// Group 1 takes everything from the first data=" after BroadcastMessage: up to the last
        /// quote in the text, newlines included, so quotes inside the JSON survive; for
        /// BroadcastMessage: x data="{"k":1}" it yields {"k":1}. Since . skips newlines,
        /// BroadcastMessage: and data=" must share a line.
        /// </summary>
        private static readonly Regex PATTERN = new Regex(@"BroadcastMessage:.*?data\=""((?:.|\n)*)""");
        private static readonly Regex PATTERN_NO_DEVICE = new Regex(@"no devices/emulators found");

        private List<MessageReceiverListener> mReceiverListenerList;
        private Object mReceiverListenerListLock;

        public MessageReceiver(string serialNumber, string filter)
        {
            mLock = new Object();

            mReceiverListenerList = new List<MessageReceiverListener>();
            mReceiverListenerListLock = new Object();

            mSerialNumber = serialNumber;
            mFilter = filter;
        }

        public void start()
        {
            lock (mLock)
            {
                String args = String.Format("-s {0} shell dumpsys activity broadcasts receivers " + MessagePort.ACTION_MESSAGE + " --name {1}", mSerialNumber, mFilter);
                args = AdbClient.PrefixAdbArgs(args);

                // mShell is assigned before start is called, so a failed start can still be torn
                // down by temporaryStop.
                mShell = new LivingShell(AdbClient.GetAdbExeName(), args, System.Text.Encoding.UTF8);
                mShell.Output += new LivingShell.OnMsg(onOutput);
                mShell.Error += new LivingShell.OnMsg(onError);
                mShell.Exit += new LivingShell.OnExit(onShellExit);
                if (mShell.start())
                {
                    onReceiverStarted();
                }
                else
                {
                    // A failed start reports its exit from a pool thread, so the stop and the
                    // onExit notification run after start returns, through the same path as a real
                    // shell exit.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(Object state)
                    {
                        onShellExit();
                    }));
                }
            }
        }

        public void stop()
        {
            temporaryStop(EXIT_STOP);
        }

        private void temporaryStop(Object exitCode)
        {
            lock (mLock)
            {
                // A null shell means the receiver is already stopped, so the first stop reason
                // wins and later calls do nothing until start runs again.
                if (mShell != null)
                {
                    mShell.stop();
                    mShell = null;

                    onReceiverStopped(exitCode);
                }
            }
        }

        private void onOutput(String o)
        {
            if (string.IsNullOrEmpty(o))
            {
                return;
            }

            JsonMessage msg = parseMessageFromShell(o);
            if (msg != null)
            {
                onMessageReceived(msg);
            }
        }

        private void onError(String o)
        {
            if (!string.IsNullOrEmpty(o))
            {
                Logger.Logger.GetLogger(this).Info("onError: " + o);
                // Only the no-device message ends the receiver; other error output is just logged.
                if (PATTERN_NO_DEVICE.Match(o).Success)
                {
                    temporaryStop(EXIT_DEVICE_NOT_FOUND);
                }
            }
        }

        private void onShellExit()
        {
            Logger.Logger.GetLogger(this).Info("onShellExit");
            temporaryStop(EXIT_TEMPORARY_NOT_AVAILABLE);
        }

        private JsonMessage parseMessageFromShell(String o)
        {
            Match m = PATTERN.Match(o);
            if (m.Success)
            {
                return JsonConvert.DeserializeObject<JsonMessage>(m.Groups[1].Value.ToString());
            }
            return null;
        }

        private void onMessageReceived(JsonMessage msg)
        {
            lock (mReceiverListenerListLock)
            {
                // Listeners that flagged themselves discarded are removed before delivery, so they
                // receive no further messages.
                mReceiverListenerList.RemoveAll(l => l.IsDiscarded);
                mReceiverListenerList.ForEach(listener => listener.onMessageReceived(msg));
            }
        }

        private void onReceiverStarted()
        {
        }

        private void onReceiverStopped(Object exitCode)
        {
            lock (mReceiverListenerListLock)
            {
                mReceiverListenerList.RemoveAll(l => l.IsDiscarded);
                mReceiverListenerList.ForEach(listener => listener.onExit(exitCode));
            }
        }

        public void addListener(MessageReceiverListener listener)
        {
            lock (mReceiverListenerListLock)
            {
                // Adding the same listener twice is ignored, so each listener gets one callback
                // per message.
                if (!mReceiverListenerList.Contains(listener))
                {
                    mReceiverListenerList.Add(listener);
                }
            }
        }
    }
}
