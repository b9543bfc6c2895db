/*
 * Moves contacts between an iPhone property-list backup and an Android-style contact model,
 * leaving the device work to an external AddressList.exe. GetContacts runs the tool with -b to
 * write a plist into a temp file, loads it, and maps each top-level entry to an AndroidContact
 * wrapped with an empty extra object. Restore does the reverse: it reads the contacts array from
 * JSON, builds an XML plist with one dict per contact, saves it to a temp file and runs the tool
 * with -r. Executor is the single place the tool is started, and any text it prints is treated as
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CE.iPhone.PList; //Reference the library
using System.Diagnostics;
using Newtonsoft.Json; //Reference the library

namespace IphoneAddressList
{
    /// <summary>
    /// Contact record used both as the output of GetContacts and as the JSON target in Restore;
    /// accountType, memberShip, nickname, anniversary and organizations are neither filled by
    /// GetContacts nor written by Restore.
    /// </summary>
    public class AndroidContact
    {
        public int accountType { get; set; }
        public int rawContactId { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string middlename { get; set; }
        public string namePrefix { get; set; }
        public string nameSuffix { get; set; }
        public string birthday { get; set; }
        public List<AndroidNamedData> website { get; set; }
        public string notes { get; set; }
        public List<AndroidAddress> addresslist { get; set; }
        public List<AndroidNamedData> organizations { get; set; }
        public List<AndroidNamedData> phoneNumber { get; set; }
        public List<AndroidNamedData> mails { get; set; }
        public string memberShip { get; set; }
        public string nickname { get; set; }
        public string anniversary { get; set; }

        /// <summary>
        /// Starting every list empty lets callers add items without null checks; JSON input can
        /// still set a list to null, which the Restore converters accept.
        /// </summary>
        public AndroidContact()
        {
            website = new List<AndroidNamedData>();
            addresslist = new List<AndroidAddress>();
            organizations = new List<AndroidNamedData>();
            phoneNumber = new List<AndroidNamedData>();
            mails = new List<AndroidNamedData>();
        }
    }

    /// <summary>
    /// GetContacts always sets name to 1, and Restore does not read it.
    /// </summary>
    public class AndroidNamedData
    {
        public int name { get; set; }
        public string data { get; set; }
    }

    /// <summary>
    /// GetContacts always sets type to 31; Restore ignores it and writes the plist type "other".
    /// </summary>
    public class AndroidAddress
    {
        public int type { get; set; }
        public string country { get; set; }
        public string region { get; set; }
        public string city { get; set; }
        public string street { get; set; }
        public string postCode { get; set; }
        public string data { get; set; }
    }

    public static class IphoneAddressListHelper
    {
        /// <summary>
        /// Returns an anonymous object of the form { contacts = [ { contact, extra } ] }, which
        /// serialized to JSON is the shape Restore reads back.
        /// </summary>
        public static object GetContacts()
        {
            // GetTempFileName creates an empty file; the tool receives its directory and file name
            // as separate arguments, and the result is then loaded from the same full path.
            string tmpfile = Path.GetTempFileName();
            string tmpdir = Path.GetDirectoryName(tmpfile);
            string tmpfilename = Path.GetFileName(tmpfile);
            Logger.Logger.GetLogger("IphoneAddressListHelper").InfoFormat(
                "备份联系人临时路径：{0}", tmpfile);
            Executor(string.Format(@"-b ""{0}"" {1}", tmpdir, tmpfilename));
            PListRoot root = PListRoot.Load(tmpfile);

            List<object> items = new List<object>();
            // The root must be a dict keyed by numeric strings, since int.Parse throws on a key
            // such as "key5".
            foreach (var rawcontact in (root.Root as PListDict))
            {
                string sRawContactId = rawcontact.Key;
                PListDict dic = rawcontact.Value as PListDict;
                var item = new
                {
                    contact = new AndroidContact
                    {
                        rawContactId = int.Parse(rawcontact.Key),
                        firstname = PlistString2String(dic, "firstName"),
                        lastname = PlistString2String(dic, "lastName"),
                        middlename = PlistString2String(dic, "middlename"),
                        namePrefix = PlistString2String(dic, "namePrefix"),
                        nameSuffix = PlistString2String(dic, "nameSuffix"),
                        birthday = PlistString2String(dic, "birthday"),
                        notes = PlistString2String(dic, "notes"),

                        website = PlistDict2AndroidNamedDataList(dic, "urls"),
                        addresslist = PlistDict2AndroidAddressList(dic, "addresses"),
                        mails = PlistDict2AndroidNamedDataList(dic, "emails"),
                        phoneNumber = PlistDict2AndroidNamedDataList(dic, "phones"),
                    },
                    extra = new object()
                };
                items.Add(item);
            }

            return new { contacts = items };
        }

        /// <summary>
        /// Yields null when the key is missing or its value is not a string, so absent fields stay
        /// null on the contact.
        /// </summary>
        private static string PlistString2String(PListDict dic, string key)
        {
            IPListElement result;
            if (dic.TryGetValue(key, out result))
                return result.Value as string;
            return null;
        }


        /// <summary>
        /// A missing key gives an empty list; otherwise each entry is a dict whose "value" string
        /// becomes data, the index keys are not used, and name is fixed at 1.
        /// </summary>
        private static List<AndroidNamedData> PlistDict2AndroidNamedDataList(PListDict root, string key)
        {
            List<AndroidNamedData> list = new List<AndroidNamedData>();
            IPListElement element;
            if (!root.TryGetValue(key, out element))
            {
                return list;
            }
            foreach (var pairs in element as PListDict)
            {
                AndroidNamedData item = new AndroidNamedData();
                string index = pairs.Key;
                PListDict data = pairs.Value as PListDict;
                item.name = 1;
                item.data = data["value"].Value as string;
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Each address entry is read field by field, renaming postalCode to postCode and state to
        /// region.
        /// </summary>
        private static List<AndroidAddress> PlistDict2AndroidAddressList(PListDict root, string key)
        {
            List<AndroidAddress> list = new List<AndroidAddress>();
            IPListElement element;
            if (!root.TryGetValue(key, out element))
            {
                return list;
            }
            foreach (var pairs in element as PListDict)
            {
                AndroidAddress item = new AndroidAddress();
                string index = pairs.Key;
                PListDict data = pairs.Value as PListDict;
                item.type = 31;
                item.street = PlistString2String(data, "street");
                item.postCode = PlistString2String(data, "postalCode");
                item.city = PlistString2String(data, "city");
                item.country = PlistString2String(data, "country");
                item.region = PlistString2String(data, "state");
                // The parts are joined with no separator, and null parts add nothing: country
                // "US", region "CA", city "Springfield", street "Main St" give
                // "USCASpringfieldMain St".
                item.data = item.country + item.region + item.city + item.street;
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// The JSON must hold a "contacts" array whose elements are objects with a "contact"
        /// property; each is converted to AndroidContact and the extra part is dropped.
        /// </summary>
        public static void Restore(string json)
        {
            List<AndroidContact> contacts = JsonConvert.DeserializeObject<Dictionary<string, List<object>>>(json)["contacts"].Select
                (x => (x as Newtonsoft.Json.Linq.JObject)["contact"].ToObject(typeof(AndroidContact)) as AndroidContact).ToList();
            PListRoot root = new PListRoot();
            root.Format = PListFormat.Xml;
            PListDict xDict = new PListDict();
            root.Root = xDict;
            foreach (AndroidContact contact in contacts)
            {
                // Contact id 42 gives the key "key42".
                string key = "key" + contact.rawContactId.ToString();
                PListDict dic = new PListDict();
                // Null fields are written as empty strings, so every contact dict carries all
                // seven text keys.
                dic.Add("firstName", new PListString(contact.firstname ?? string.Empty));
                dic.Add("lastName", new PListString(contact.lastname ?? string.Empty));
                dic.Add("middlename", new PListString(contact.middlename ?? string.Empty));
                dic.Add("namePrefix", new PListString(contact.namePrefix ?? string.Empty));
                dic.Add("nameSuffix", new PListString(contact.nameSuffix ?? string.Empty));
                dic.Add("birthday", new PListString(contact.birthday ?? string.Empty));
                dic.Add("notes", new PListString(contact.notes ?? string.Empty));

                // The urls, emails and phones lists all go through the same converter, so they get
                // the same fixed type.
                dic.Add("urls", AndroidNamedDataList2PlistDict(contact.website));
                dic.Add("emails", AndroidNamedDataList2PlistDict(contact.mails));
                dic.Add("phones", AndroidNamedDataList2PlistDict(contact.phoneNumber));
                dic.Add("addresses", AndroidAddressList2PlistDict(contact.addresslist));
                xDict.Add(key, dic);
            }
            // The plist is saved to a fresh temp file in the XML format set above, and only that
            // path is passed to the tool with -r.
            string tmpfile = Path.GetTempFileName();
            root.Save(tmpfile);
            Executor(string.Format(@"-r ""{0}""", tmpfile));
        }

        /// <summary>
        /// Null or empty input gives an empty dict; otherwise entries are keyed by position, "0",
        /// "1" and so on, each with type "home" whatever the name value, and data copied as is.
        /// </summary>
        private static PListDict AndroidNamedDataList2PlistDict(List<AndroidNamedData> list)
        {
            if (list == null)
                return new PListDict();
            if (list.Count == 0)
                return new PListDict();
            PListDict xDict = new PListDict();
            for (int i = 0; i < list.Count; i++)
            {
                AndroidNamedData item = list[i];
                string key = i.ToString();
                PListDict dic = new PListDict();
                dic.Add("type", new PListString("home"));
                dic.Add("value", new PListString(item.data));
                xDict.Add(key, dic);
            }
            return xDict;
        }

        /// <summary>
        /// Keys follow list position as in the named-data converter; each entry gets type "other",
        /// null parts become empty strings, and the joined data field is not written.
        /// </summary>
        private static PListDict AndroidAddressList2PlistDict(List<AndroidAddress> list)
        {
            if (list == null)
                return new PListDict();
            if (list.Count == 0)
                return new PListDict();
            PListDict xDict = new PListDict();
            for (int i = 0; i < list.Count; i++)
            {
                AndroidAddress item = list[i];
                string key = i.ToString();
                PListDict dic = new PListDict();
                dic.Add("type", new PListString("other"));
                dic.Add("street", new PListString(item.street ?? string.Empty));
                dic.Add("postalCode", new PListString(item.postCode ?? string.Empty));
                dic.Add("city", new PListString(item.city ?? string.Empty));
                dic.Add("country", new PListString(item.country ?? string.Empty));
                dic.Add("state", new PListString(item.region ?? string.Empty));
                xDict.Add(key, dic);
            }
            return xDict;
        }

        /// <summary>
        /// The tool path is relative, so it resolves against the process's current working
        /// directory.
        /// </summary>
        private static void Executor(string args)
        {
            string exePath = Path.Combine(".", "IphoneLib", "AddressList.exe");
            Process p = new Process
            {
                StartInfo = {
                        FileName = exePath,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardOutput = true,
                          Arguments = args
                        }
            };
            p.Start();
            // All output is read before WaitForExit so the child cannot stall on a full output
            // pipe; any non-empty output throws with that text, and then the wait is skipped.
            var text = p.StandardOutput.ReadToEnd();

            if (!string.IsNullOrEmpty(text))
                throw new Exception("AddressList无法信任成功，" + text);
            p.WaitForExit();
        }

    }
}
