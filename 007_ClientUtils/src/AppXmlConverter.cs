/*
 * Holds the XML element and attribute names for an app install document: root AppInstall, the
 * AppRPs/AppRP and Apps containers, and per-app keys such as id, name, size, url, md5, templateId
 * and rate. The class has only these private constants and an empty constructor.
 */
using ICSharpCode.SharpZipLib.Zip;
namespace ClientUtils
{
    /// <summary>
    /// 应用下载XML转换器
    /// </summary>
    public class AppXmlConverter
    {
        private const string MATCH = "match";

        private const string ID = "id";

        private const string NAME = "name";

        private const string SIZE = "size";

        private const string TYPE = "type";

        private const string URL = "url";

        private const string APK_PATH = "apk_path";

        private const string MD5 = "md5";

        private const string TEMPLATE_ID = "templateId";

        private const string RATE = "rate";

        private const string ROOT = "AppInstall";

        private const string APPRPS = "AppRPs";

        private const string APPRP = "AppRP";

        private const string APPS = "Apps";

        public AppXmlConverter()
        {
        }
    }
}
