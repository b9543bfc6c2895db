using System;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.WebServices
{
    [Collection("LoginUsers file")]
    public class WebServicesTests : IClassFixture<WebServicesFixture>
    {
        private readonly WebServicesFixture fixture;

        public WebServicesTests(WebServicesFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ConfigXmlIsFetchedAndTheServiceUrlsPointAtTheStandIn()
        {
            string[] urls = fixture.Client.ServiceUrls();
            string server = "http://" + fixture.Server;
            Assert.Equal(server + "/nc/login?clienttype=5&version=2.0&username=shop01&password=a%20b", urls[0]);
            Assert.Equal(server + "/nc/logout", urls[1]);
            Assert.Equal(server + "/SampOutWebService.asmx", urls[2]);
            Assert.Equal("True", urls[3]); // kept in the local cache
        }

        [Fact]
        public void OnlineLoginAnswersTheAccountsUserAndStaff()
        {
            JObject user = JObject.Parse(fixture.Client.Login(null, "shop01", "shop01 pw&"));
            Assert.True((bool)user["IsLoginSuccess"]);
            Assert.Equal("1001", (string)user["UserInfo"]["operuserid"]);
            Assert.Equal("200", (string)user["UserInfo"]["channelid"]);

            JObject staff = JObject.Parse(fixture.Client.Login("shop01", "clerk01", "clerk01pw"));
            Assert.Equal("Clerk 01", (string)staff["StaffInfo"]["staffName"]);
            Assert.Null(fixture.Client.Logout());
        }

        [Fact]
        public void OnlineLoginRefusesAWrongPassword()
        {
            Assert.Equal("error: wrong account or password", fixture.Client.Login(null, "shop01", "shop01pw"));
            Assert.Equal("error: wrong account or password", fixture.Client.Login(null, "clerk01", "clerk01pw")); // staff needs its company
        }

        [Fact]
        public void StaffLoginByAccount()
        {
            JObject staff = JObject.Parse(fixture.Client.Login(null, "clerk01", null));
            Assert.Equal("clerk01", (string)staff["ExtendInfo"]["userName"]);
            Assert.Equal("7001", (string)JObject.Parse((string)staff["ExtendInfo"]["staffInfo"])["staffId"]);
            Assert.StartsWith("error: 登录失败:404", fixture.Client.Login(null, "nobody", null));
        }

        [Fact]
        public void FlowGiveRecordsAreKeptUnderTheirVerifyCode()
        {
            string code = Guid.NewGuid().ToString();
            Assert.Equal("000000", fixture.Client.PutFlowGiveData(fixture.Server, code, "860000000000002"));
            Assert.Equal("860000000000002", (string)ReadBack("flow/" + code)["DATA_LIST"][0]["IMEI"]);
        }

        [Fact]
        public void XYAppApiAnswersAnAppsDownloadInfoAndSources()
        {
            string server = "http://" + fixture.Server;
            string[] notes = fixture.Client.XYAppLookup(fixture.Server, "com.example.notes");
            Assert.Equal("1|Notes|" + server + "/apps/notes.ipa", notes[0]);
            Assert.Equal("sign=" + server + "/apps/notes-sign.ipa;app=" + server + "/apps/notes.ipa", notes[1]);
        }

        private JObject ReadBack(string key)
        {
            return JObject.Parse(new WebClient { Encoding = Encoding.UTF8 }.DownloadString("http://" + fixture.Server + "/SampOutWebService.asmx/" + key));
        }
    }
}
