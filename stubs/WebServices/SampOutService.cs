// Stand-in for the SOAP service SampOutWebService (049's proxy, called by 008 WebDataProvider): the
// operations that jobs call. Document/literal: the body element names the operation; its in0 and the
// reply's out are JSON text encrypted and base64-encoded with the project's own EnciphermentUtils
// (008 DataEncipherment). Work orders and flow records are kept in memory and read back with
// GET /SampOutWebService.asmx/order/{WORK_ORDER_ID} or /flow/{VERIFY_CODE}.
// ERROR_ID: "000000" done, "9002" done before (OrderRobot takes both as success), "999999" refused
// (unreadable request, work order not issued here, nothing found).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Crypt = EnciphermentUtils.EnciphermentUtils;

namespace WebServices
{
    internal static class SampOutService
    {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Tempuri = "http://tempuri.org/";
        private const string Done = "000000", DoneBefore = "9002", Refused = "999999";

        /// <summary>Operation -> its answer to the decrypted request (null when that is no JSON object).</summary>
        private static readonly Dictionary<string, Func<HttpListenerContext, JObject, JObject>> Operations = new Dictionary<string, Func<HttpListenerContext, JObject, JObject>>
        {
            { "getWorkOrderId", GetWorkOrderId },
            { "submitWorkOrderV21118", SubmitWorkOrder },
            { "putFlowGiveData", (context, request) => PutFlowData("give", request) },
            { "putFlowGiveClickData", (context, request) => PutFlowData("click", request) },
            { "getMobileModel", GetMobileModel },
            { "getMobileSynData", GetMobileSynData },
            { "appTransfer", AppTransfer },
        };

        /// <summary>What was sent, under "order/{WORK_ORDER_ID}" and "flow/{VERIFY_CODE}".</summary>
        private static readonly Dictionary<string, JObject> sStore = new Dictionary<string, JObject>();
        private static int sLastId;

        public static void Invoke(HttpListenerContext context, string rest)
        {
            XmlDocument envelope = new XmlDocument();
            envelope.Load(context.Request.InputStream);
            XmlNamespaceManager ns = new XmlNamespaceManager(envelope.NameTable);
            ns.AddNamespace("soap", Soap);
            ns.AddNamespace("t", Tempuri);
            XmlElement call = envelope.SelectSingleNode("/soap:Envelope/soap:Body/t:*", ns) as XmlElement;
            Func<HttpListenerContext, JObject, JObject> operation;
            if (call == null || !Operations.TryGetValue(call.LocalName, out operation))
            {
                Program.Reply(context, 500, "text/xml", Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                    + SecurityElement.Escape("no such operation: " + (call == null ? "(none)" : call.LocalName)) + "</faultstring></soap:Fault>"));
                return;
            }
            XmlNode in0 = call.SelectSingleNode("t:in0", ns);
            JObject request = null;
            if (in0 != null && in0.InnerText.Length > 0)
            {
                try { request = JObject.Parse(Crypt.DecStringPlusBase64(in0.InnerText)); } catch (Exception) { }
            }
            string reply = JsonConvert.SerializeObject(operation(context, request));
            Program.Reply(context, 200, "text/xml", Envelope("<" + call.LocalName + "Response xmlns=\"" + Tempuri + "\"><out>"
                + Crypt.EncStringPlusBase64(reply) + "</out></" + call.LocalName + "Response>"));
        }

        /// <summary>rest = order/{id} or flow/{code}: what is stored under it, as JSON.</summary>
        public static void ReadBack(HttpListenerContext context, string rest)
        {
            JObject stored;
            lock (sStore)
            {
                sStore.TryGetValue(Uri.UnescapeDataString(rest), out stored);
                Program.Reply(context, stored != null ? 200 : 404, "application/json", stored != null ? stored.ToString() : "{}");
            }
        }

        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + Soap + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }

        private static JObject Answer(string errorId)
        {
            return new JObject { { "ERROR_ID", errorId } };
        }

        /// <summary>{FLAG}: a new work-order id, FLAG + date + sequence number, issued until an order comes under it.</summary>
        private static JObject GetWorkOrderId(HttpListenerContext context, JObject request)
        {
            if (request == null)
            {
                return Answer(Refused);
            }
            lock (sStore)
            {
                string id = string.Format("{0}{1:yyyyMMdd}{2:D6}", (string)request["FLAG"], DateTime.Now, ++sLastId);
                sStore["order/" + id] = new JObject { { "STATE", "issued" } };
                return new JObject { { "ERROR_ID", Done }, { "WORK_ORDER_ID", id } };
            }
        }

        /// <summary>A finished order (FullOrderV2) under an issued id: stored and marked complete.</summary>
        private static JObject SubmitWorkOrder(HttpListenerContext context, JObject request)
        {
            JObject order;
            lock (sStore)
            {
                if (request == null || !sStore.TryGetValue("order/" + (string)request["WORK_ORDER_ID"], out order))
                {
                    return Answer(Refused);
                }
                if ((string)order["STATE"] == "complete")
                {
                    return Answer(DoneBefore);
                }
                order["STATE"] = "complete";
                order["ORDER"] = request;
            }
            return Answer(Done);
        }

        /// <summary>{VERIFY_CODE, DATA_LIST}: the records kept under their code.</summary>
        private static JObject PutFlowData(string type, JObject request)
        {
            string code = request == null ? null : (string)request["VERIFY_CODE"];
            JArray records = request == null ? null : request["DATA_LIST"] as JArray;
            if (string.IsNullOrEmpty(code) || records == null || records.Count == 0)
            {
                return Answer(Refused);
            }
            lock (sStore)
            {
                if (sStore.ContainsKey("flow/" + code))
                {
                    return Answer(DoneBefore);
                }
                sStore["flow/" + code] = new JObject { { "TYPE", type }, { "DATA_LIST", records } };
            }
            return Answer(Done);
        }

        /// <summary>{USB_ID, MOBILE_NAME}: the models of models.json with that USB id, or without one that model name.</summary>
        private static JObject GetMobileModel(HttpListenerContext context, JObject request)
        {
            if (request == null)
            {
                return Answer(Refused);
            }
            string usbId = (string)request["USB_ID"], name = (string)request["MOBILE_NAME"];
            JArray found = new JArray(Program.DataJson(context, "models.json")["models"].Where(model => string.IsNullOrEmpty(usbId)
                ? string.Equals((string)model["MODEL_NAME"], name, StringComparison.OrdinalIgnoreCase)
                : string.Equals((string)model["USB_ID"], usbId, StringComparison.OrdinalIgnoreCase)));
            return found.Count == 0 ? Answer(Refused) : new JObject { { "ERROR_ID", Done }, { "MOBILE_PHONE_LIST", found } };
        }

        /// <summary>The model database offered for download (files/mobile): models.json's databaseVersion, its address and MD5.</summary>
        private static JObject GetMobileSynData(HttpListenerContext context, JObject request)
        {
            string file = Path.Combine(Program.DataFolder, "files", "mobile");
            if (!File.Exists(file))
            {
                return Answer(Refused);
            }
            return new JObject { { "ERROR_ID", Done },
                { "predicate", new JArray(new JObject { { "version", Program.DataJson(context, "models.json")["databaseVersion"] } }) },
                { "full_path", new JArray(new JObject { { "file_path", context.Request.Url.GetLeftPart(UriPartial.Authority) + "/mobile" } }) },
                { "md5", new JArray(new JObject { { "md5", Tools.MD5Helper.GetMd5OfFile(file) } }) } };
        }

        /// <summary>{APP_QRY_LIST: [{SEQ_ID, APP_IDMARK}]}: version, id and size of each app asked about that apps.json holds.</summary>
        private static JObject AppTransfer(HttpListenerContext context, JObject request)
        {
            JArray asked = request == null ? null : request["APP_QRY_LIST"] as JArray;
            if (asked == null)
            {
                return Answer(Refused);
            }
            JArray apps = (JArray)Program.DataJson(context, "apps.json");
            JArray answer = new JArray();
            foreach (JToken item in asked)
            {
                JObject app = XYApiService.Find(apps, (string)item["APP_IDMARK"]);
                if (app != null)
                {
                    answer.Add(new JObject { { "SEQ_ID", item["SEQ_ID"] }, { "APP_VER", app["Version"] }, { "APP_TEMPLATE_ID", app["Id"] }, { "APP_SIZE", app["Size"] } });
                }
            }
            return new JObject { { "ERROR_ID", Done }, { "APP_INFO_LIST", answer } };
        }
    }
}
