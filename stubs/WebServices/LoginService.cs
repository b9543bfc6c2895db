// Stand-in for the login server (044 LoginManager) and the login-config XML (045 LoginWebAPI):
// logins are checked against data/accounts.xml; an online login starts a session (the cookie "session")
// that logout ends.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security;
using System.Xml;

namespace WebServices
{
    internal static class LoginService
    {
        /// <summary>The sessions of online logins not yet logged out.</summary>
        private static readonly HashSet<string> Sessions = new HashSet<string>();

        /// <summary>
        /// The login-config XML, with "{server}" replaced by this server's address, so that the
        /// URLs the client builds from it point back here.
        /// </summary>
        public static void LoginConfig(HttpListenerContext context, string rest)
        {
            string xml = File.ReadAllText(Path.Combine(Program.DataFolder, "LoginConfig.xml"));
            Program.Reply(context, 200, "text/xml", xml.Replace("{server}", context.Request.Url.GetLeftPart(UriPartial.Authority)));
        }

        /// <summary>
        /// Online login: ?cuserid=&amp;username=&amp;password= (cuserid only for a company's staff).
        /// Answers result/login/success|message|userInfo, userInfo being the account's stored children.
        /// </summary>
        public static void Login(HttpListenerContext context, string rest)
        {
            NameValueCollection query = Program.Query(context);
            string company = query["cuserid"] ?? string.Empty;
            XmlElement account = FindAccount(a => a.GetAttribute("company") == company && a.GetAttribute("username") == query["username"]);
            bool success = account != null && account.GetAttribute("password") == query["password"];
            string xml = "<result><login><success>" + (success ? "true" : "false") + "</success>"
                + "<message>" + (success ? string.Empty : SecurityElement.Escape("wrong account or password")) + "</message>"
                + (success ? "<userInfo>" + account.InnerXml + "</userInfo>" : string.Empty)
                + "</login></result>";
            if (success)
            {
                string session = Guid.NewGuid().ToString("N");
                lock (Sessions) { Sessions.Add(session); }
                context.Response.SetCookie(new Cookie("session", session, "/"));
            }
            Program.Reply(context, 200, "text/xml", xml);
        }

        /// <summary>Logout: success when the request's session cookie names a session logged in, which it ends.</summary>
        public static void Logout(HttpListenerContext context, string rest)
        {
            Cookie session = context.Request.Cookies["session"];
            bool success;
            lock (Sessions) { success = session != null && Sessions.Remove(session.Value); }
            Program.Reply(context, 200, "text/xml", "<result><logout><success>" + (success ? "true" : "false")
                + "</success><message>" + (success ? string.Empty : "not logged in") + "</message></logout></result>");
        }

        /// <summary>
        /// Staff login, rest = {account}/clientType/{type}: a flat JSON map, code "200" with the
        /// staff member's staffInfo fields when a company account of that name exists.
        /// </summary>
        public static void StaffLogin(HttpListenerContext context, string rest)
        {
            string[] parts = rest.Split('/');
            Dictionary<string, string> answer = new Dictionary<string, string>();
            if (parts.Length != 3 || parts[1] != "clientType" || parts[0].Length == 0)
            {
                answer["code"] = "400";
                answer["msg"] = "expected login/byAccount/{account}/clientType/{type}";
            }
            else
            {
                string name = Uri.UnescapeDataString(parts[0]);
                XmlElement staff = FindAccount(a => a.GetAttribute("company").Length > 0 && a.GetAttribute("username") == name);
                answer["code"] = staff != null ? "200" : "404";
                answer["msg"] = staff != null ? "ok" : "no such staff account: " + name;
                if (staff != null)
                {
                    foreach (XmlElement field in staff.SelectNodes("staffInfo/*"))
                    {
                        answer[field.Name] = field.InnerText;
                    }
                }
            }
            Program.ReplyJson(context, answer);
        }

        private static XmlElement FindAccount(Func<XmlElement, bool> match)
        {
            XmlDocument accounts = new XmlDocument();
            accounts.Load(Path.Combine(Program.DataFolder, "accounts.xml"));
            foreach (XmlElement account in accounts.DocumentElement.SelectNodes("account"))
            {
                if (match(account))
                {
                    return account;
                }
            }
            return null;
        }
    }
}
