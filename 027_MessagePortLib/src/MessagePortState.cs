/*
 * Implements the port's two states as shared singleton objects: the base class makes every
 * operation a no-op, and each subclass overrides only the operations that do something in that
 * state. Activation clears the device log, starts receiving and switches to ACTIVED, while
 * deactivation stops the receiver and switches to DISACTIVED. Sending works only while ACTIVED.
 */
using System.Runtime.CompilerServices;
namespace MessagePortLib
{
    public partial class MessagePortState
    {
        /// <summary>
        /// Shared by every port, so the states hold no per-port data and receive the port as an
        /// argument.
        /// </summary>
        public static readonly MessagePortState ACTIVED= new MessagePortActiveState();
        public static readonly MessagePortState DISACTIVED = new MessagePortDisactiveState();

        private string description;

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public MessagePortState(string description)
        {
            this.description = description;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public override string ToString()
        {
            return this.description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public virtual void active(MessagePort port)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public virtual void disactive(MessagePort port)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public virtual void send(MessagePort port, Tools.JsonMessage msg)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public virtual void onReceiverExit(MessagePort port, object exitCode)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public virtual void enter(MessagePort port)
        {
        }

        public partial class MessagePortActiveState : MessagePortState
        {
            public MessagePortActiveState() : base("ACTIVED")
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)] 
            public override void send(MessagePort port, Tools.JsonMessage msg)
            {
                // Exceptions from the adb send propagate to the caller of MessagePort.send.
                port.sendToDevice(msg);
            }

            [MethodImpl(MethodImplOptions.NoInlining)] 
            public override void disactive(MessagePort port)
            {
                // The receiver is stopped before the state changes, so listeners see DISACTIVED
                // only after receiving has ended.
                port.stopReceivingThread();
                port.State = MessagePortState.DISACTIVED;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] 
            public override void onReceiverExit(MessagePort port, object exitCode)
            {
                // Compared by reference with the receiver's exit-code objects; any code other than
                // these two leaves the state unchanged.
                if (exitCode == MessageReceiver.EXIT_DEVICE_NOT_FOUND) {
                    port.State = MessagePortState.DISACTIVED;//disactive state is allow reentrance,
                } else if (exitCode == MessageReceiver.EXIT_TEMPORARY_NOT_AVAILABLE) {
                    //receiver thread was broken, try to restart it.
                    port.restartReceiving();
                }
            }
        }



        public partial class MessagePortDisactiveState : MessagePortState
        {
            public MessagePortDisactiveState() : base("DISACTIVED")
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)] 
            public override void send(MessagePort port, Tools.JsonMessage msg)
            {
                throw new MessagePortException.DisactivedException();
            }

            [MethodImpl(MethodImplOptions.NoInlining)] 
            public override void active(MessagePort port)
            {
                // If clearing the log throws, receiving is not started and the state remains
                // DISACTIVED.
                port.clearLogOnDevice();
                port.startReceiving();
                port.State = MessagePortState.ACTIVED;
            }
        }

    }
}
