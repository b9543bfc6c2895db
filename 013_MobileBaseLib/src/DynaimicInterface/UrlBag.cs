namespace DynaimicInterface {
    /// <summary>
    /// Details for one download, its checksum and extra metadata.
    /// </summary>
    public class UrlBag {
        public string Url { get; set; }

        public string Key { get; set; }

        public string UserName { get; set; }

        public string MD5 { get; set; }

        public string MetaData { get; set; }
    }
}
