/*
 * Receives JSON messages and an untyped exit code, and also carries the discarded flag.
 */
using System;

namespace MessagePortLib
{
    public interface MessageReceiverListener : DiscardableListener
    {
        void onMessageReceived(Tools.JsonMessage msg);
        void onExit(Object exitCode);

    }
}
