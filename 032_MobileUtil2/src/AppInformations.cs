/*
 * Root type that XmlSerializer fills from the apkinfomations element.
 */
using System.Xml.Serialization;

namespace MobileUtil2
{
    [XmlRootAttribute("apkinfomations")]
    public class AppInformations
    {
        public MobileApp[] apks;
    }
}
