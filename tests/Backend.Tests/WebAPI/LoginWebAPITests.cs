using System.IO;
using Tools;
using WebAPI;
using Xunit;

namespace Backend.Tests.WebAPI
{
    public class LoginWebAPITests
    {
        private const string ConfigXml = @"<Root><ResultSet>
  <iufo>
    <urlzntz><UrlContext>http://127.0.0.1/ctx</UrlContext><XfolderUrlContext>http://127.0.0.1/xf</XfolderUrlContext></urlzntz>
    <api><item Name=""login"">login.do</item><item Name=""logout"">/logout.do</item></api>
    <Url><item type=""forceUpdate"">/force.xml</item></Url>
  </iufo>
  <iufo1><WSConfig><WebServiceUrl>http://127.0.0.1/ws.asmx</WebServiceUrl></WSConfig></iufo1>
</ResultSet></Root>";

        [Fact]
        public void BuildsTheServiceUrlsFromTheSavedConfigXml()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(file, new SymmetricMethod().Encrypto(ConfigXml));
            LoginWebAPI.FilePath = file;

            Assert.Equal("http://127.0.0.1/ctx/login.do?clienttype=5&version=1.0&cuserid=shop&username=bob&password=p%26w",
                WebServiceConfig.MakeLoginURL("shop", "bob", "p&w", "5", "1.0"));
            Assert.Equal("http://127.0.0.1/ctx/logout.do", WebServiceConfig.MakeLogoutURL());
            Assert.Equal("http://127.0.0.1/ctx/force.xml", WebServiceConfig.ForceupUpgradeURL());
            Assert.Equal("http://127.0.0.1/ws.asmx", WebServiceConfig.MakeWebServiceUrl());
            Assert.Equal("http://127.0.0.1/xf", WebServiceConfig.GetXfolderUrlContext());
        }
    }
}
