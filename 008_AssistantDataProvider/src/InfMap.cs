/*
 * Declares InfMap, whose sync does nothing and whose FindAndInstallInf ignores hid and returns
 * InstallSucceed. Also declares InstallationInfo, a holder of public string fields.
 */
namespace AssistantDataProvider
{
    public class InfMap
    {

        public enum InstallResult
        {
            InstallSucceed,
            InstallFailed,
            NotFound
        };

        static internal void sync()
        {


        }

        public  static InstallResult FindAndInstallInf(string hid)
        {


            return InstallResult.InstallSucceed;
        }
    }



    /// <summary>
    /// Every field, fileSize and price included, is a string that starts as null.
    /// </summary>
    public class InstallationInfo
    {
        public string classid;
        public string displayname;
        public string icon;
        public string fileSize;
        public string updateTime;
        public string applicability;
        public string language;
        public string downloads;
        public string recommend;
        public string price;
        public string path;
    }
}
