using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using AssistantDataProvider;
using Newtonsoft.Json;
using Tools.XYApi;
using UserLogin;
using WebAPI;
using WebDataType;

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

        /// <summary>The upload of a flow record of the IMEI (putFlowGiveData): the reply's ERROR_ID.</summary>
        public string PutFlowGiveData(string server, string verifyCode, string imei)
        {
            PutFlowGiveDataReq req = new PutFlowGiveDataReq { VERIFY_CODE = verifyCode, DATA_LIST = new List<PutFlowGiveDataReqData>() };
            req.DATA_LIST.Add(new PutFlowGiveDataReqData { OPER_USER_ID = "1001", IMEI = imei, PACKAGE_COMMAND = "PK01", CLIENT_DEAL_DATE = "2024-01-02 03:04:05" });
            return BaseRsp.FromString(typeof(BaseRsp), Call(server, (ws, in0) => ws.putFlowGiveData(in0), req)).ERROR_ID;
        }

        /// <summary>
        /// The proxy and header-less encryption as WebDataProvider uses them for these calls, with the
        /// Url it would set (its own, from a hidden file name, is empty here).
        /// </summary>
        private static string Call(string server, Func<SampOutWebService.SampOutWebService, string, string> operation, BaseReq req)
        {
            using (SampOutWebService.SampOutWebService ws = new SampOutWebService.SampOutWebService { Url = "http://" + server + "/SampOutWebService.asmx", Timeout = 30000 })
            {
                return DataEncipherment.getInstance().decStringPlusBase64(operation(ws, DataEncipherment.getInstance().encStringPlusBase64(req.ToString())));
            }
        }

        /// <summary>TaskManager's and PersionalAppleAppTool's lookups: "Status|Title|ResUrl" and the sources "type=url;...".</summary>
        public string[] XYAppLookup(string server, string bundleId)
        {
            XYZSWebApi.ApiUrl = "http://" + server + "/xyapi";
            XYAppInfo info = XYZSWebApi.GetAppDownloadInfo(bundleId, null, "udid-1", null, true);
            Dictionary<string, XYAppUrlInfo> sources = XYZSWebApi.GetAppAllDownloadInfo(bundleId, null, "udid-1", null);
            return new[] { info.Status + "|" + info.Title + "|" + info.ResUrl, string.Join(";", sources.Values.Select(s => s.Type + "=" + s.Url)) };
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
