using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using UserLogin;
using WebAPI;

namespace Backend.Tests.WebServices
{
    /// <summary>The client's calls, run in the fixture's AppDomain; async answers are awaited (bounded).</summary>
    public sealed class ClientSide : MarshalByRefObject
    {
        public ClientSide()
        {
            // A config XML cached by an earlier run names that run's port.
            LoginWebAPI.FilePath = "Xf_Config/WebServicesTests.xml";
            if (File.Exists(LoginWebAPI.FilePath))
            {
                File.Delete(LoginWebAPI.FilePath);
            }
            // What the browser shell passes in: an HTTP GET answered on another thread.
            LoginManager.GetInstance().BeginHttpGetHandler = (url, done) => ThreadPool.QueueUserWorkItem(state =>
            {
                string body = null;
                object error = null;
                try { body = new WebClient { Encoding = Encoding.UTF8 }.DownloadString(url); }
                catch (Exception e) { error = e.Message; }
                done(error, body);
            });
        }

        public string[] ServiceUrls()
        {
            return new[] { WebServiceConfig.MakeLoginURL(null, "shop01", "a b", "5", "2.0"), WebServiceConfig.MakeLogoutURL(),
                WebServiceConfig.MakeWebServiceUrl(), File.Exists(LoginWebAPI.FilePath).ToString() };
        }

        /// <summary>Online login, or staff login when password is null: the LoginInfo as JSON, or "error: ...".</summary>
        public string Login(string company, string account, string password)
        {
            return Await<string>(done =>
            {
                LoginManager.EndLogin end = (error, info) => done(error != null ? "error: " + error : JsonConvert.SerializeObject(info));
                if (password == null)
                {
                    LoginManager.GetInstance().BeginStaffLogin(account, end);
                }
                else
                {
                    LoginManager.GetInstance().BeginLogin(company, account, password, "5", "2.0", end);
                }
            });
        }

        public object Logout()
        {
            return Await<object>(done => LoginManager.GetInstance().BeginLogout(error => done(error)));
        }

        /// <summary>007's check: "versioncode|version|force" of the newer version, "||False" when up to date.</summary>
        public string CheckUpdate(string clientType, string versionCode)
        {
            ClientUtils.VersionInfo current = new ClientUtils.VersionInfo { ClientType = clientType, VersionCode = versionCode, IsPub = "1" };
            return Await<string>(done => ClientUtils.VersionInfo.GetNewVersion(current, (latest, force) =>
                done(latest.VersionCode + "|" + latest.Version + "|" + force)));
        }

        /// <summary>005: the remote configuration.xml's versioncode, then begin, finish, finish again.</summary>
        public string Upgrade(string configUrl, string serialNo)
        {
            string error;
            AutoUpgradeUtils.VersionInfo remote = AutoUpgradeUtils.VersionInfo.GetRemoteVersionInfo(configUrl, out error);
            return remote.VersionCode + "|" + AutoUpgradeUtils.VersionInfo.UpgradeBegin(serialNo, false) + "|"
                + AutoUpgradeUtils.VersionInfo.Upgradefinish(serialNo, false) + "|" + AutoUpgradeUtils.VersionInfo.Upgradefinish(serialNo, false);
        }

        private static T Await<T>(Action<Action<T>> start)
        {
            T answer = default(T);
            ManualResetEvent done = new ManualResetEvent(false);
            start(value => { answer = value; done.Set(); });
            if (!done.WaitOne(30000))
            {
                throw new TimeoutException("no answer");
            }
            return answer;
        }
    }
}
