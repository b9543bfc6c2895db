using System.Collections.Generic;

namespace iPhoneList
{
    /// <summary>
    /// The apps AppList.ReadXmlStream reads: each dict adds one app, and each key/string pair sets
    /// the field of that name (Name, Version, Identifier, ...) on the last app added.
    /// </summary>
    public class iPhoneApps : List<iPhoneApp>
    {
        public CoreFoundation.PListNodeType Last;
        public string Key;
        public string Value;

        public void Add()
        {
            Add(new iPhoneApp());
        }

        public void ApplyKey()
        {
            var field = typeof(iPhoneApp).GetField(Key ?? string.Empty);
            if (Count > 0 && field != null)
                field.SetValue(this[Count - 1], Value);
        }
    }
}
