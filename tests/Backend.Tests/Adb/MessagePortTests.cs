using System.Collections.Generic;
using Adb;
using MessagePortLib;
using NewAdbDeviceWatcher;
using Tools;
using Xunit;

namespace Backend.Tests.Adb
{
    public class MessagePortTests
    {
        private class Collector : MessageReaderListener
        {
            public readonly List<string> Messages = new List<string>();

            public void onMsgCompleted(string msg)
            {
                Messages.Add(msg);
            }
        }

        [Fact]
        public void ThePortRefusesToSendUntilActive()
        {
            AdbClient client = new AdbClient("no-such-phone");
            MessagePort port = new MessagePort(client, new MessageSender(client, "agent"));
            Assert.Throws<MessagePortException.DisactivedException>(() => port.send("p1", new JsonMessage()));
        }

        [Fact]
        public void TheTrackerReaderJoinsMessagesSplitAcrossReads()
        {
            Collector collector = new Collector();
            MessageReader reader = new MessageReader(collector);
            Assert.True(reader.onMsgReceived("OK"));
            Assert.True(reader.onMsgReceived("AY0016127.0.0.1:5555\tde"));
            Assert.Empty(collector.Messages);
            Assert.True(reader.onMsgReceived("vice\n0000"));
            Assert.Equal(new[] { "127.0.0.1:5555\tdevice\n", "" }, collector.Messages);
            Assert.False(new MessageReader(collector).onMsgReceived("FAIL0004nope"));
        }
    }
}
