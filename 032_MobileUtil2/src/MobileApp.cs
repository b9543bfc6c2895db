/*
 * Turns the app list XML into MobileApp objects, one per app, each holding name, package, size,
 * version, install location, type and permissions as raw strings. There are two readers: parse
 * lets XmlSerializer fill an AppInformations root whose items are apk elements, and parse_with_dom
 * walks the DOM by hand, matching child names against the constants. Both return null when the
 * file cannot be opened or loaded. AndroidMobile.prepare_apps uses parse_with_dom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace MobileUtil2
{
    public class MobileApp
    {
        #region Const Values
       /// <summary>
       /// The root and app element names come first, then the property names matched by
       /// parse_with_dom; parse uses only APK_INFO_CHILD_ELEMENT.
       /// </summary>
       const string APK_INFO_MAIN_ELEMENT = "apkinfomations";
       const string APK_INFO_CHILD_ELEMENT = "apk";

       const string APK_INFO_NAME="apkName";
       const string APK_INFO_PKG="apkPackageName";
       const string APK_INFO_SIZE="apkSize";
       const string APK_INFO_VERSION="apkVersion";

       const string APK_INFO_INSTALL_LOCATION = "apkInstallLocation";
       const string APK_INFO_TYPE = "apkType";

       const string APK_INFO_PERMISSON = "permission";

        #endregion

        #region Static Variables

        #endregion

        #region Member Variables
        ///<summary>application name</summary>
        public String apkName;
        ///<summary>application package name</summary>
        public String apkPackageName;

        ///<summary>application size</summary>
        public String apkSize;
        ///<summary>application version</summary>
        public String apkVersion;
        /// <summary>application install location</summary>
        public String apkInstallLocation;
        ///<summary>apkType=1 for system app, apkType=2 for user app </summary>
        public String apkType;
        /// <summary>
        /// parse_with_dom adds to this from every permission child, so repeated elements
        /// accumulate; the constructor creates it empty so Add never meets null.
        /// </summary>
        public List<string> permissons;

        #endregion

        #region public Methods
        public static MobileApp[] parse(String apks_file)
        {
            // The overrides map the AppInformations.apks array so its items are read as apk
            // elements directly under the root, instead of inside an apks wrapper.
            XmlAttributeOverrides xaos = new XmlAttributeOverrides();
            XmlElementAttribute xea = new XmlElementAttribute();

            xea.ElementName = APK_INFO_CHILD_ELEMENT;

            XmlAttributes xas = new XmlAttributes();
            xas.XmlElements.Add(xea);

            xaos.Add(typeof(AppInformations), "apks", xas);

            XmlSerializer xs = new XmlSerializer(typeof(AppInformations), xaos);

            StreamReader sr = null;
            // Any failure opening the file returns null; errors during deserialization are not
            // caught and propagate.
            try
            {
                sr = new StreamReader(apks_file);
            }
            catch
            {
                return null;
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are ignored and no resolver is set, so external entities are not fetched.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;

            using (sr)
            using (XmlReader xr = XmlReader.Create(sr, settings))
            {
                AppInformations apkinfos = (AppInformations)xs.Deserialize(xr);

                return apkinfos.apks;
            }
        }
        /// <summary>
        /// Use Dom to parse the app_size.xml.
        /// </summary>
        /// <param name="apks_file"></param>
        /// <returns></returns>
        public static MobileApp[] parse_with_dom(String apks_file)
        {
            XmlDocument xd = new XmlDocument();
            // With no resolver set, external references in the file are not resolved while
            // loading.
            xd.XmlResolver = null;

            try
            {
                xd.Load(apks_file);
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(typeof(MobileApp)).Error(e);
                return null;
            }

            // Only the first apkinfomations element is used, wherever it sits in the document;
            // without one, the result is null.
            XmlNodeList xnl = xd.GetElementsByTagName(APK_INFO_MAIN_ELEMENT);

            if (xnl.Count == 0)
                return null;

            XmlNodeList apk_nodeList = xnl[0].ChildNodes;

            List<MobileApp> appList = new List<MobileApp>();

            // Each child node of that element becomes one MobileApp, added before its properties
            // are read and whatever the child's name.
            foreach (XmlNode apk_node in apk_nodeList)
            {
                MobileApp application = new MobileApp();

                appList.Add(application);

                foreach (XmlNode prop in apk_node.ChildNodes)
                {
                    String prop_name = prop.Name;

                    // Unrecognised child names fall through the switch and are skipped; for
                    // single-valued properties the last occurrence wins, so two apkName children
                    // leave the second one's text.
                    switch (prop_name)
                    {
                        case APK_INFO_NAME:
                            application.apkName = prop.InnerText;
                            continue;
                        case APK_INFO_INSTALL_LOCATION:
                            application.apkInstallLocation = prop.InnerText;
                            continue;                        
                        case APK_INFO_PKG:
                            application.apkPackageName = prop.InnerText;
                            continue;
                        case APK_INFO_SIZE:
                            application.apkSize = prop.InnerText;
                            continue;
                        case APK_INFO_TYPE:
                            application.apkType = prop.InnerText;
                            continue;
                        case APK_INFO_VERSION:
                            application.apkVersion = prop.InnerText;
                            continue;
                        case APK_INFO_PERMISSON:
                            application.permissons.Add(prop.InnerText);
                            continue;

                    }
                }
            }

            // A root with no children gives an empty array, not null.
            return appList.ToArray();

        }
        #endregion

        #region private Methods

        /// <summary>
        /// Sets up the permission list that parse_with_dom appends to.
        /// </summary>
        public MobileApp()
        {
            this.permissons = new List<string>();
        }

        #endregion
    }
}
