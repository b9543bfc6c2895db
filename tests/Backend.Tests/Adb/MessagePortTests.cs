using Adb;
using MessagePortLib;
using Tools;
using Xunit;

namespace Backend.Tests.Adb
{
    public class MessagePortTests
    {
        [Fact]
        public void ThePortRefusesToSendUntilActive()
        {
            AdbClient client = new AdbClient("no-such-phone");
            MessagePort port = new MessagePort(client, new MessageSender(client, "agent"));
            Assert.Throws<MessagePortException.DisactivedException>(() => port.send("p1", new JsonMessage()));
        }
    }
}
