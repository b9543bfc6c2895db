using Tools;

namespace MessagePortLib
{
    /// <summary>Base of the listeners that take the messages of one port id.</summary>
    public abstract class MessageListener : IMessageListener
    {
        private string portId;

        protected MessageListener(string portId)
        {
            this.portId = portId;
        }

        public string getPortId()
        {
            return portId;
        }

        public abstract void onMessageReceived(JsonMessage msg);

        public bool IsDiscarded { get; set; }
    }
}
