// Stand-in for AddressList.exe, the product's program that 018_IphoneAddressList runs as
// IphoneLib\AddressList.exe to back up and restore an iPhone's contacts (not served). It works on
// the stand-in iPhone of stubs/XYSDK: the "contact {json}" lines of its state file ($XYSDK_STATE,
// else XYSDK.state in the folder above this program's).
//   AddressList -b <folder> <file>   writes the contacts to <folder>/<file> as an XML plist, keyed by id
//   AddressList -r <file>            the phone's contacts become those of the plist <file>
// It prints nothing on success; whatever it prints is the error (018 reads its output so).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Linq;

static class Program
{
    static readonly JavaScriptSerializer Json = new JavaScriptSerializer();

    static int Main(string[] args)
    {
        try
        {
            string state = Environment.GetEnvironmentVariable("XYSDK_STATE");
            if (string.IsNullOrEmpty(state))
                state = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "XYSDK.state");
            List<string> lines = File.ReadAllLines(state).ToList();
            if (args.Length == 3 && args[0] == "-b")
            {
                var root = new Dictionary<string, object>();
                foreach (string line in lines.Where(l => l.StartsWith("contact ")))
                {
                    var c = (Dictionary<string, object>)Json.DeserializeObject(line.Substring(8));
                    root[Convert.ToString(c["dbId"])] = new Dictionary<string, object>
                    {
                        { "firstName", Get(c, "fname") },
                        { "lastName", Get(c, "lname") },
                        { "phones", Indexed(c, "numList", v => new Dictionary<string, object> { { "type", Get(v, "key") }, { "value", Get(v, "value") } }) },
                        { "emails", Indexed(c, "emailList", v => new Dictionary<string, object> { { "type", Get(v, "key") }, { "value", Get(v, "value") } }) },
                        { "addresses", Indexed(c, "address", v => new Dictionary<string, object> { { "type", "home" }, { "street", Get(v, "street") }, { "postalCode", Get(v, "postalcode") }, { "city", Get(v, "city") }, { "country", Get(v, "country") } }) },
                    };
                }
                new XDocument(new XDocumentType("plist", "-//Apple//DTD PLIST 1.0//EN", "http://www.apple.com/DTDs/PropertyList-1.0.dtd", null),
                    new XElement("plist", new XAttribute("version", "1.0"), ToPlist(root))).Save(Path.Combine(args[1], args[2]));
            }
            else if (args.Length == 2 && args[0] == "-r")
            {
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
                XElement dict;
                using (XmlReader reader = XmlReader.Create(args[1], settings))
                    dict = XDocument.Load(reader).Root.Element("dict");
                lines.RemoveAll(l => l.StartsWith("contact "));
                int next = 1;
                foreach (var pair in (Dictionary<string, object>)FromPlist(dict))
                {
                    var c = (Dictionary<string, object>)pair.Value;
                    int id;
                    if (!int.TryParse(new string(pair.Key.Where(char.IsDigit).ToArray()), out id))
                        id = next;
                    next = Math.Max(next, id + 1);
                    lines.Add("contact " + Json.Serialize(new Dictionary<string, object>
                    {
                        { "dbId", id },
                        { "fname", Get(c, "firstName") },
                        { "lname", Get(c, "lastName") },
                        { "numList", Listed(c, "phones", v => new Dictionary<string, object> { { "key", Get(v, "type") }, { "value", Get(v, "value") } }) },
                        { "emailList", Listed(c, "emails", v => new Dictionary<string, object> { { "key", Get(v, "type") }, { "value", Get(v, "value") } }) },
                        { "address", Listed(c, "addresses", v => new Dictionary<string, object> { { "street", Get(v, "street") }, { "postalcode", Get(v, "postalCode") }, { "city", Get(v, "city") }, { "country", Get(v, "country") } }) },
                    }));
                }
                // Replaced at once, so that the SDK stand-in never reads a half-written phone.
                File.WriteAllLines(state + ".new", lines);
                File.Replace(state + ".new", state, null);
            }
            else
            {
                Console.Write("usage: AddressList -b <folder> <file> | -r <file>");
                return 1;
            }
            return 0;
        }
        catch (Exception e)
        {
            Console.Write(e.Message);
            return 1;
        }
    }

    static string Get(Dictionary<string, object> d, string key)
    {
        object v;
        return d.TryGetValue(key, out v) && v != null ? Convert.ToString(v) : string.Empty;
    }

    /// <summary>A JSON list as a plist dict keyed "0", "1", ...</summary>
    static Dictionary<string, object> Indexed(Dictionary<string, object> d, string key, Func<Dictionary<string, object>, object> map)
    {
        object v;
        var items = d.TryGetValue(key, out v) && v is object[] ? (object[])v : new object[0];
        return items.Select((item, i) => new { i, item }).ToDictionary(x => x.i.ToString(), x => map((Dictionary<string, object>)x.item));
    }

    /// <summary>A plist dict's values as a JSON list.</summary>
    static object[] Listed(Dictionary<string, object> d, string key, Func<Dictionary<string, object>, object> map)
    {
        object v;
        var items = d.TryGetValue(key, out v) && v is Dictionary<string, object> ? (Dictionary<string, object>)v : new Dictionary<string, object>();
        return items.Values.Select(item => map((Dictionary<string, object>)item)).ToArray();
    }

    static XElement ToPlist(object value)
    {
        var dict = value as Dictionary<string, object>;
        if (dict == null)
            return new XElement("string", value);
        return new XElement("dict", dict.SelectMany(p => new object[] { new XElement("key", p.Key), ToPlist(p.Value) }));
    }

    static object FromPlist(XElement e)
    {
        if (e.Name != "dict")
            return e.Value;
        var dict = new Dictionary<string, object>();
        var children = e.Elements().ToList();
        for (int i = 0; i + 1 < children.Count; i += 2)
            dict[children[i].Value] = FromPlist(children[i + 1]);
        return dict;
    }
}
