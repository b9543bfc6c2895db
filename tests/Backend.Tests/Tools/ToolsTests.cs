using System;
using System.IO;
using Tools;
using Tools.KeyValueDbUtils;
using Xunit;

namespace Backend.Tests.Tools
{
    public class ToolsTests
    {
        [Fact]
        public void ClientTypesParseByNameOrNumberAndUnknownOnesThrow()
        {
            Assert.Equal(ClientTypeMode.Mfbs, ClientTypeTool.ParseClientType("mfbsclient"));
            Assert.Equal(ClientTypeMode.MmiPlus, ClientTypeTool.ParseClientType("6"));
            Assert.Throws<InvalidCastClientTypeException>(() => ClientTypeTool.ParseClientType("99"));
            Assert.Throws<InvalidCastClientTypeException>(() => ClientTypeTool.ParseClientType("nosuch"));
        }

        [Fact]
        public void KeyValueStoreReplacesAValueAndStampsItsUpdateTime()
        {
            string db = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "kv.db");
            KeyValueDbManager2 store = new KeyValueDbManager2(db, null, true);
            store.InsertOrUpdateKeyValue("page", "v1");
            store.InsertOrUpdateKeyValue("page", "v2");

            KeyValueInfo info = store.GetKeyValueInfo("page");
            Assert.Equal("v2", info.Value);
            Assert.True(DateTime.Now - DateTime.Parse(info.UpdateTime) < TimeSpan.FromMinutes(1));
            Assert.Null(store.GetKeyValueInfo("none"));
        }

        [Fact]
        public void ServiceTextDecryptsWithOrWithoutItsHeader()
        {
            EnciphermentUtils.EnciphermentUtils cipher = new EnciphermentUtils.EnciphermentUtils();
            Assert.Equal("请求 a=1", cipher.decStringPlusBase64(cipher.encStringPlusBase64AndHeader("请求 a=1")));
            Assert.Equal("请求 a=1", cipher.decStringPlusBase64(cipher.encStringPlusBase64("请求 a=1")));
            Assert.Null(cipher.decStringPlusBase64("not base64!"));
        }
    }
}
