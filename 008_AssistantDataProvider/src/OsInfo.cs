/*
 * Plain public-field records describing an OS entry and a tool's paths, process, executable name
 * and download URL.
 */
namespace AssistantDataProvider
{
    public class OsInfo
    {
        public string id, desc, path;
    }

    public class OsToolInfo
    {
        public string id;
        public string path;
        public string processName;
        public string desc;
        public string exeName;
        public bool isGreen;
        public string osPath;
        public string osToolDownloadUrl;
    }
}
