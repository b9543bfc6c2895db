// Stand-in for RaptorDB, the embedded key-value store 042_UiResource reads its packed UI
// resources from (not served, not rebuilt). Only the members the code calls: Open, Get and
// EnumerateStorageFile. The store is one data file "<filename>.mgdat" holding records of
// [int32 key length][key, UTF-8][int32 data length][data]; a later record for a key replaces an
// earlier one unless duplicate keys are allowed.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RaptorDB
{
    public class RaptorDB<T>
    {
        private readonly List<KeyValuePair<byte[], byte[]>> mRecords = new List<KeyValuePair<byte[], byte[]>>();
        private readonly Dictionary<string, byte[]> mIndex = new Dictionary<string, byte[]>();

        public static RaptorDB<T> Open(string filename, bool allowDuplicateKeys)
        {
            RaptorDB<T> db = new RaptorDB<T>();
            string dataFile = filename + ".mgdat";
            if (File.Exists(dataFile))
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(dataFile)))
                {
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        byte[] key = reader.ReadBytes(reader.ReadInt32());
                        byte[] data = reader.ReadBytes(reader.ReadInt32());
                        string keyText = Encoding.UTF8.GetString(key);
                        if (!allowDuplicateKeys)
                        {
                            db.mRecords.RemoveAll(r => Encoding.UTF8.GetString(r.Key) == keyText);
                        }
                        db.mRecords.Add(new KeyValuePair<byte[], byte[]>(key, data));
                        db.mIndex[keyText] = data;
                    }
                }
            }
            return db;
        }

        public bool Get(T key, out byte[] val)
        {
            return mIndex.TryGetValue(key.ToString(), out val);
        }

        public IEnumerable<KeyValuePair<byte[], byte[]>> EnumerateStorageFile()
        {
            return mRecords;
        }
    }
}
