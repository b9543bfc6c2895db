/*
 * Wraps a port id and a callback as a message listener, so MessagePort can route messages carrying
 * that port id to the callback.
 */
using System;
using Tools;
using System.Runtime.CompilerServices;


namespace MessagePortLib
{
    public class DefaultMessageListener : IMessageListener, DiscardableListener
    {

        private string portId;
        private Action<JsonMessage> listeningHandler;

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public DefaultMessageListener(string portId, Action<JsonMessage> listeningHandler)
        {
            this.portId = portId;
            this.listeningHandler = listeningHandler;
        }

       [MethodImpl(MethodImplOptions.NoInlining)] 
        string IMessageListener.getPortId()
        {
            return portId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        void IMessageListener.onMessageReceived(JsonMessage msg)
        {
            // A null handler makes this listener swallow the messages for its port id.
            if (this.listeningHandler != null) {
                this.listeningHandler(msg);
            }
        }

        /// <summary>
        /// Always reports not discarded and ignores assignments, so MessagePort never purges this
        /// listener; it stays registered until another listener registers the same port id.
        /// </summary>
        bool DiscardableListener.IsDiscarded {
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get {
                return false;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] 
            set {
                ;
            }
        }

    }
}
