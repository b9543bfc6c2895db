/*
 * Listener contracts: a settable discarded flag, plus JSON message delivery tied to a port id.
 */
using System;

namespace MessagePortLib
{
    public interface DiscardableListener
    {
        bool IsDiscarded { get; set; }

    }
    public interface IMessageListener : DiscardableListener
    {
        String getPortId();
        void onMessageReceived(Tools.JsonMessage msg);
    }

}
