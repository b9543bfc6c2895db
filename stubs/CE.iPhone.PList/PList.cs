// Stand-in for CE.iPhone.PList (the property-list library 018_IphoneAddressList calls, not served):
// the members 018 uses, reading and writing through the NuGet package plist-cil.
using System.Collections.Generic;
using System.IO;
using Claunia.PropertyList;

namespace CE.iPhone.PList
{
    public enum PListFormat
    {
        Binary,
        Xml
    }

    public interface IPListElement
    {
        object Value { get; }
    }

    public class PListString : IPListElement
    {
        public PListString(string value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class PListDict : Dictionary<string, IPListElement>, IPListElement
    {
        public object Value
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Any other plist value (number, date, data, array), kept as plist-cil gives it.
    /// </summary>
    internal class PListValue : IPListElement
    {
        public object Value { get; set; }
    }

    public class PListRoot
    {
        public IPListElement Root { get; set; }

        public PListFormat Format { get; set; }

        public static PListRoot Load(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            PListRoot root = new PListRoot();
            root.Format = data.Length > 6 && System.Text.Encoding.ASCII.GetString(data, 0, 6) == "bplist" ? PListFormat.Binary : PListFormat.Xml;
            root.Root = fromNs(PropertyListParser.Parse(data));
            return root;
        }

        public void Save(string path)
        {
            NSObject ns = toNs(Root);
            if (Format == PListFormat.Xml)
                PropertyListParser.SaveAsXml(ns, new FileInfo(path));
            else
                PropertyListParser.SaveAsBinary(ns, new FileInfo(path));
        }

        private static IPListElement fromNs(NSObject ns)
        {
            NSDictionary nsDict = ns as NSDictionary;
            if (nsDict == null)
                return ns is NSString ? (IPListElement)new PListString(((NSString)ns).Content) : new PListValue { Value = ns.ToObject() };
            PListDict dict = new PListDict();
            foreach (KeyValuePair<string, NSObject> pair in nsDict)
                dict.Add(pair.Key, fromNs(pair.Value));
            return dict;
        }

        private static NSObject toNs(IPListElement element)
        {
            PListDict dict = element as PListDict;
            if (dict == null)
                return NSObject.Wrap(element.Value);
            NSDictionary nsDict = new NSDictionary();
            foreach (KeyValuePair<string, IPListElement> pair in dict)
                nsDict.Add(pair.Key, toNs(pair.Value));
            return nsDict;
        }
    }
}
