/*
 * Holds one key/value entry and its update time, all as strings that only the constructor sets.
 */
namespace Tools.KeyValueDbUtils
{
    public class KeyValueInfo
    {
        public string Key { get; private set; }
        public string Value { get; private set; }
        public string UpdateTime { get; private set; }

        public KeyValueInfo(string key, string value, string updateTime)
        {
            this.Key = key;
            this.Value = value;
            this.UpdateTime = updateTime;
        }
    }
}
