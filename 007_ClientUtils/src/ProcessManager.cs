/*
 * Receives dictionaries from other processes over a named IPC channel and hands them to one
 * handler. Remoting creates a new ProcChannel for every call, so the route from that object to the
 * listener goes through the static OnReceiveMessageDictionary set in the listener's constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace ClientUtils
{
    public class ProcessMessageListener
    {
        public ProcessMessageListener(Action<Dictionary<string, object>> messageDictionaryHandling)
        {
            mMessageDictionaryHandling = messageDictionaryHandling;
            // A static field is used because each remote call gets a fresh ProcChannel instance,
            // which could not hold a per-instance reference. A later listener replaces the earlier
            // route.
            ProcChannel.OnReceiveMessageDictionary = ReceiveMessageDictionary;
            IpcChannel ipcChannel = new IpcChannel("ChangeInputLanguageChannel");
            ChannelServices.RegisterChannel(ipcChannel, true);
            // SingleCall makes a new object for each incoming SendMessage, so nothing persists
            // between calls.
            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(typeof(ProcChannel), "RemoteObject.rem", System.Runtime.Remoting.WellKnownObjectMode.SingleCall);
        }
        
        public void ReceiveMessageDictionary(Dictionary<string, object> message)
        {
            if (mMessageDictionaryHandling != null)
            {
                mMessageDictionaryHandling(message);
            }
        }
        private Action<Dictionary<string, object>> mMessageDictionaryHandling;
    }

    public class ProcChannel : MarshalByRefObject, IProcChannel
    {
        public static MessageDictionaryEventHandler OnReceiveMessageDictionary;

        /// <summary>
        /// Runs in this process when a client calls the object; with no listener built yet the
        /// message is dropped.
        /// </summary>
        public void SendMessage(Dictionary<string, object> message)
        {
            if (OnReceiveMessageDictionary != null)
            {
                OnReceiveMessageDictionary(message);
            }
        }
        public delegate void MessageDictionaryEventHandler(Dictionary<string, object> message);
    }
}
