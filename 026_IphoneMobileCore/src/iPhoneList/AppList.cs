/*
 * Reads a property-list style XML stream into an iPhoneApps collection. ReadXmlStream walks the
 * XML one node at a time. A dict element starts a new app, key and string elements mark what the
 * next text is, and the text of a string element is applied with the pending key. NodeCounts
 * tallies every node read by XmlNodeType and prints the tally to the console at the end.
 * iPhoneAppCategories keeps a list of category names without duplicates and remembers the position
 * of the last name found or added.
 */
using System;
using System.Xml;
using System.IO;

namespace iPhoneList
{
    public class iPhoneApp
    {
        public string Name;
        public string Version;
        public string Description;
        public string Identifier;
        public string Category;
        public string Contact;
        public string AppHome;
        public string Maintainer;
        public string Source;
        public string URL;
    }

    public class iPhoneAppCategory
    {
        public string Name;

        public override string ToString()
        {
            return Name;
        }
    }

    public class iPhoneAppCategories
    {
        /// <summary>
        /// Set by IndexOf when it finds a match and by Add when it appends, and left unchanged when
        /// IndexOf finds nothing.
        /// </summary>
        int currentItem;
        System.Collections.ArrayList categories;

        public iPhoneAppCategories()
        {
            categories = new System.Collections.ArrayList();
        }

        public iPhoneAppCategory[] Items
        {
            get
            {
                // Each call returns a new array, and the cast expects every entry to be an
                // iPhoneAppCategory.
                return (iPhoneAppCategory[])categories.ToArray(typeof(iPhoneAppCategory));
            }
            set
            {
                // The list is cleared before the loop, so a null value throws only after the old
                // entries are gone.
                categories.Clear();
                foreach (iPhoneAppCategory category in value)
                {
                    categories.Add(category);
                }
            }
        }

        /// <summary>
        /// A linear search that compares ToString, which is Name, using case-sensitive == and
        /// returns the first match. For example, "games" does not match "Games".
        /// </summary>
        public int IndexOf(string Name)
        {
            for (int i = 0; i < categories.Count; i++)
            {
                if (categories[i].ToString() == Name)
                {
                    currentItem = i;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Skips a name that is already present, so Add("Games") twice leaves one entry, and the
        /// second call points currentItem at the existing one through IndexOf.
        /// </summary>
        public void Add(string Name)
        {
            if (IndexOf(Name) == -1)
            {
                iPhoneAppCategory category = new iPhoneAppCategory();
                category.Name = Name;
                categories.Add(category);
                currentItem = categories.Count - 1;
            }
        }

        public void Sort()
        {
            categories.Sort(new CategoryNameComparer());
        }

        private class CategoryNameComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                // Uses culture-sensitive string.Compare, so a category with a null Name sorts
                // before all named ones.
                return string.Compare(((iPhoneAppCategory)x).Name, ((iPhoneAppCategory)y).Name);
            }
        }
    }

    public class SpringBoardNode
    {
    }

    public class NodeCount
    {
        private XmlNodeType type;

        private int count;

        public override string ToString()
        {
            return Type.ToString();
        }

        public NodeCount(XmlNodeType Type)
        {
            type = Type;
            Count = 0;
        }

        public XmlNodeType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

    }

    /// <summary>
    /// The index field holds the position found or created by the last Add, and Inc depends on it.
    /// </summary>
    public class NodeCounts
    {
        public System.Collections.ArrayList nodes;
        public int index;
        public NodeCounts()
        {
            nodes = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Finds the entry for Type or appends a new one with a count of zero, and in both cases
        /// leaves its position in index.
        /// </summary>
        public void Add(XmlNodeType Type)
        {
            NodeCount nodC = null;
            bool bFound = false;
            for (int i = 0; i < nodes.Count; i++)
            {
                nodC = (NodeCount)nodes[i];
                if (nodC.Type == Type)
                {
                    index = i;
                    bFound = true;
                    break;
                }
            }
            if (!bFound)
            {
                nodC = new NodeCount(Type);
                nodes.Add(nodC);
                index = nodes.Count - 1;
            }
        }

        /// <summary>
        /// Relies on Add setting index just before. For example, the first Inc(Element) appends at
        /// 0 and its count becomes 1, and the second call finds position 0 and the count becomes 2.
        /// </summary>
        public void Inc(XmlNodeType Type)
        {
            Add(Type);
            ((NodeCount)nodes[index]).Count++;
        }

        /// <summary>
        /// Copies the list into a new array on every access.
        /// </summary>
        public NodeCount[] Nodes
        {
            get
            {
                NodeCount[] nodC;
                nodC = (NodeCount[])nodes.ToArray(typeof(NodeCount));
                return nodC;
            }
        }

        public int Count
        {
            get
            {
                return nodes.Count;
            }
        }
    }
    
    public class AppList
    {
        public static iPhoneApps ReadNullSoftPList(string fullPath)
        {
            return null;
        }

        
        public static iPhoneApps ReadXmlStream(System.IO.Stream inStream)
        {
            iPhoneApps mApps;
            mApps = new iPhoneApps();
            NodeCounts nodC;
            nodC = new NodeCounts();
            XmlTextReader XXMLTextReader = null;
            XXMLTextReader = new XmlTextReader(inStream);
            // Turns on XmlTextReader normalization of whitespace and attribute values.
            XXMLTextReader.Normalization = true;
            // Moves to the root element, and the first Read in the loop then steps past it, so the
            // root itself is never counted or matched. A dict used as the root would start no app.
            XXMLTextReader.MoveToContent();
            // True while inside a dict that has already started an app, and any closing dict sets
            // it back to false. For example, with dict, inner dict, /dict, inner dict, the fourth
            // element starts a second app.
            bool bFoundDict = false;
            string strText;
            string strName;

            while (XXMLTextReader.Read())
            {
                XmlNodeType nType = XXMLTextReader.NodeType;
                nType.ToString();
                strName = XXMLTextReader.Name;
                strText = XXMLTextReader.Value.ToString();

                // Every node is counted before the switch, including whitespace and nodes the
                // switch ignores.
                nodC.Inc(nType);
                switch (nType)
                {
                    case XmlNodeType.Element:
                        switch (strName)
                        {
                            case "dict":
                                if (!bFoundDict)
                                {
                                    mApps.Add();
                                    bFoundDict = true;
                                }
                                break;
                            case "key":
                                // Other element names such as integer leave Last unchanged, so
                                // their text is handled as the kind set before them.
                                mApps.Last = CoreFoundation.PListNodeType.PLKey;
                                break;
                            case "string":
                                mApps.Last = CoreFoundation.PListNodeType.PLString;
                                break;
                        }
                        break;

                    case XmlNodeType.Text:
                        // Key text is stored as the pending key, and ApplyKey runs only after
                        // string text, so each key waits for the next string value.
                        switch (mApps.Last)
                        {
                            case CoreFoundation.PListNodeType.PLKey:
                                 mApps.Key = strText;
                                break;
                            case CoreFoundation.PListNodeType.PLString:
                               mApps.Value = strText;
                                mApps.ApplyKey();
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                       if(strName == "dict"){
                            bFoundDict = false;
                        }
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                }
            }
            // Prints one line per node type seen, such as "Element: 12", and reads the Nodes
            // property on each pass, which copies the list each time.
            for (int i = 0; i < nodC.Count; i++)
                {
                NodeCount nod = nodC.Nodes[i];
                Console.WriteLine(nod.ToString() + ": " + nod.Count.ToString());
            } 
           // The reader is left open here, so the caller is responsible for closing the stream.
           return mApps;
        }



    }
}
