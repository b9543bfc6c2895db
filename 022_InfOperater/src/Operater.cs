/*
 * Keeps an in-memory map from PCI device-id fragments found in driver INF files to the encrypted
 * (.lx) INF path each came from, and persists that map as an encrypted XML file. ParseInf is the
 * common path: it encrypts an INF beside itself, feeds every line to processDic to add keys, then
 * deletes the plain copy. The bulk methods run ParseInf over a folder and then save the map.
 * GetDriverPathAndInstall and addNewHidToInf first load the saved map into the shared dictionary,
 * then look up or add entries, all under one instance lock. UpdateDriver separately swaps driver
 * subfolders from a staging directory into the Driver folder under the working directory.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Logger;
using Tools;

namespace InfOperater
{
    /// <summary>
    /// Used through one shared instance. Every public method that touches files or the dictionary
    /// locks lockForGetInstance. C# locks are re-entrant, so ParseInf's own lock can nest inside
    /// its callers' locks on the same thread.
    /// </summary>
    public class Operater
    {
        /// <summary>
        /// 这是xml的Keyl路径记录存储文件
        /// </summary>
        private Dictionary<String, String> InfHardwareIdDic;

        /// <summary>
        /// Created eagerly by the static initializer, so GetInstance normally returns this object
        /// without reaching its null branch.
        /// </summary>
        private static Operater operater = new Operater();
        /// <summary>
        /// Guards the dictionary, the suffix field and the file operations. It is shared by all
        /// callers only because they all go through the singleton.
        /// </summary>
        private Object lockForGetInstance;
        //从文件名/inf/下的驱动
        private string CurCPUCOREnumber;

        /// <summary>
        ///  构造函数
        /// </summary>
        private Operater()
        {
            // Keys are lower-cased hardware-id fragments, from processDic or the saved XML. Values
            // are .lx INF paths relative to the application base directory, as built by ParseInf.
            // The dictionary starts empty, and ProcessInfHardwareIdDic treats empty as "not yet
            // loaded".
            InfHardwareIdDic = new Dictionary<string, string>();
            lockForGetInstance = new object();
            // This is the suffix processDic appends to every key it builds. Because it is a field,
            // a change made while reading one INF carries over to every later line and file.
            CurCPUCOREnumber = CheckWinVersion.Get_CPUCOREnumber();
        }

        /// <summary>
        /// 获取单态的对象，获取该类唯一实例
        /// </summary>
        /// <returns></returns>
        public static Operater GetInstance()
        {
            if (Operater.operater == null)
            {
                Operater.operater = new Operater();
            }

            return Operater.operater;
        }

        /// <summary>
        /// 负责处理inf的键边值，是否某种特性，暂时规避==错误
        /// </summary>
        /// <param name="str_key"></param>
        /// <param name="str_value"></param>
        private void processDic(String str_key, string str_value, Dictionary<string, string> dic)
        {
            // Lower-casing the whole line first makes the pattern search case-insensitive and
            // makes the keys lower-case.
            str_key = str_key.ToLower();

            //寻找XXXX&XXXX\ 
            int iSearchstart = 0;
            int iPositionfirst = 0;

            #region 寻找x86或x64
            // Only a line that is exactly one of these two strings, after lower-casing, changes
            // the suffix.
            if (str_key == "x86系统")
            {
                CurCPUCOREnumber = "]";
            }
            if (str_key == "x64系统")
            {
                CurCPUCOREnumber = "]";
            }

            #endregion  

            while (true)
            {
                // Finds the next "pci\ven_" at or after iSearchstart. If there is no further
                // occurrence, the scan of this line ends.
                iSearchstart = str_key.IndexOf("pci\\ven_", iSearchstart);
                if (iSearchstart < 0)
                {
                    break;
                }

                // This is the '&' that should follow the four-character vendor code. Without one
                // there can be no device part, so scanning stops.
                iPositionfirst = str_key.IndexOf("&", iSearchstart);
                if (iPositionfirst < 0) { break; }


                // A match is kept only when "&dev_" starts exactly 12 characters after "pci\ven_"
                // starts, as in "pci\ven_8086&dev_". Otherwise the scan resumes 8 characters past
                // the '&'.
                int iPositionSecend = str_key.IndexOf("&dev_", iPositionfirst);
                //本来确定 ven_iiii&dev_
                //如果不符合&dev_这个特征
                if (iPositionSecend < 0 || iPositionSecend - iSearchstart != 12)
                {
                    iSearchstart = iPositionfirst + 8;
                    continue;
                }

                #region 得到(pci\ven_iiii&dev_iiii)添加入hash
                // The key is everything from that '&' to the end of the line, plus the current
                // suffix. For example, the line "pci\ven_8086&dev_1234&subsys_0001" with suffix
                // "]" gives "&dev_1234&subsys_0001]".
                string temp_keystr = str_key.Substring(iPositionfirst) + CurCPUCOREnumber; //处理得到(&dev_iiii.nt?x)

                // An existing key keeps its first value, and the same value is accepted silently.
                // A different value is logged and ends processing of this line, so later matches
                // on that line are not added.
                if (dic.ContainsKey(temp_keystr.ToLower()))
                {
                    if (!dic[temp_keystr.ToLower()].Equals(str_value))
                    {
                        Logger.Logger.GetLogger(this).Info("Inf文件中存在冲突" + str_key);
                        Logger.Logger.GetLogger(this).Info("值为" + str_value);
                        return;
                    }


                }
                else
                {
                    dic.Add(temp_keystr.ToLower(), str_value);
                }
                #endregion
                //处理下一个，可能在一行出现多个匹配结果
                iSearchstart += 21;
                // The 21 added above skips the length of "pci\ven_xxxx&dev_xxxx" (8 + 4 + 5 + 4)
                // before searching again, so a line with several ids yields several keys.
                continue;


            }

        }



        /// <summary>
        /// 处理INF字典
        /// </summary>
        /// <returns></returns>
        private bool ProcessInfHardwareIdDic(string settingFilePathEndwithlx)
        {
            // A non-empty dictionary counts as already loaded, so the file is not reread while
            // entries exist. Later additions stay only in memory until a save.
            if (this.InfHardwareIdDic.Count != 0)
            {
                return true;
            }
            //step1解密检验码文件
            if (!File.Exists(settingFilePathEndwithlx))
            {
                return false;
            }

            // Strips the three-character suffix, for example "ids.xml.lx" → "ids.xml". The plain
            // XML is decrypted there only temporarily.
            string tempPathWithoutLx = settingFilePathEndwithlx.Substring(0, settingFilePathEndwithlx.Length - 3);
            if (!EnciphermentUtils.EnciphermentUtils.DecryptData(settingFilePathEndwithlx, tempPathWithoutLx))
            {
                Logger.Logger.GetLogger(this).Error("处理Inf文件名时解密记录文档失败");
                return false;
            }

            //step2 打开xml文件加载
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the file are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(tempPathWithoutLx);
            }
            catch (Exception err)
            {
                Logger.Logger.GetLogger(this).Error("处理Inf文件名时加载XML文件出现异常", err);
                return false;
            }

            #region 从xml文件中抽取出来数据最终变成字典 Key=> value 
            // Expects a root InfHardwareIdDic with HardwareIdItem children holding Id and
            // InfFileName, the same shape saveServerIddictionaryToClientXmlfile writes.
            XmlNodeList nodeList = xmlDoc.SelectNodes("/InfHardwareIdDic/HardwareIdItem");
            foreach (XmlNode node in nodeList)//遍历所有子节点
            {
                //取得Item下的两个节点
                string str_key = null;
                XmlNode node1 = node.SelectSingleNode("Id");  //获取子节点
                if (node1 != null)
                {
                    str_key = node1.InnerText.Trim();//去掉非打印数据
                }

                //取得Item下的两个节点
                string str_value = null;
                XmlNode node2 = node.SelectSingleNode("InfFileName");  //获取子节点
                if (node2 != null)
                {
                    str_value = node2.InnerText.Trim();//去掉非打印数据
                }
                //选择字典对节点数据进行存储
                if (!String.IsNullOrEmpty(str_key) && !String.IsNullOrEmpty(str_value))
                {
                    // Items missing either text are skipped. For ids that repeat
                    // case-insensitively, the first one in the file wins.
                    if (!this.InfHardwareIdDic.ContainsKey(str_key.ToLower()))
                    {
                        this.InfHardwareIdDic.Add(str_key.ToLower(), str_value);
                    }



                }
            }
            #endregion

            //step3 删除临时生成的文件
            File.Delete(tempPathWithoutLx);

            //函数环节处理完毕
            return true;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="settingFilePathEndwithlx"></param>
        /// <returns></returns>
        private bool saveServerIddictionaryToClientXmlfile(string settingFilePathEndwithlx)
        {
            // Writes the whole dictionary, not just new entries, to XML at the given plain path.
            // It then encrypts that XML to the same path plus ".lx" and deletes the plain file.
            // Callers pass the settings path with ".lx" removed, so the output lands where
            // ProcessInfHardwareIdDic reads.
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.AppendChild(xmldecl);
            XmlElement xmldoc = xmlDoc.CreateElement("InfHardwareIdDic");
            xmlDoc.AppendChild(xmldoc);

            foreach (var item in this.InfHardwareIdDic)
            {
                string item_key = item.Key;
                string item_value = item.Value;

                XmlElement topXmlNode = xmlDoc.CreateElement("HardwareIdItem");

                XmlElement tagidxml = xmlDoc.CreateElement("Id"); //ID用来复制中心文档中Item的关键字 ID
                tagidxml.InnerText = item_key; //记忆中心文档的值6
                topXmlNode.AppendChild(tagidxml); //给Item增加Id节点


                XmlElement tagFilePathxml = xmlDoc.CreateElement("InfFileName");
                tagFilePathxml.InnerText = item_value;
                topXmlNode.AppendChild(tagFilePathxml); //给Item增加InfFileName节点

                xmldoc.AppendChild(topXmlNode); //给xmldoc节点增加item节点

            }

            // Errors from saving are not caught here and reach the caller.
            xmlDoc.Save(settingFilePathEndwithlx); //然后保存
            string encryptionFilelx = settingFilePathEndwithlx + ".lx";
            if (!EnciphermentUtils.EnciphermentUtils.EncryptData(settingFilePathEndwithlx, encryptionFilelx))
            {
                Logger.Logger.GetLogger(this).Error("保存到XML文件中时候加密异常");
                return false;
            }

            File.Delete(settingFilePathEndwithlx);
            return true;

        }


        /// <summary>
        /// 当在mac中需要客户机添加新的驱动以免重复下载驱动
        /// 的时候操作INF添加的函数,注意本函数不处理添加其它硬件数组的驱动数据
        /// 这是根据Items的HID个数添加对应的字典
        /// </summary>
        /// <param name="hid">硬件ID</param>
        /// <param name="settingFilePathEndwithlx">本地检验码文件绝对路径</param>
        /// <param name="theFileToAddPath">Inf绝对带lx路径名</param>
        /// <returns></returns>
        public bool addNewHidToInf(string hid, string settingFilePathEndwithlx, string theFileToAddPath)
        {
            lock (lockForGetInstance)
            {
                bool returnValue = false;
                // This is the settings path without ".lx", used by the save at the end. Before
                // choosing a variant, the saved map is loaded if the dictionary is still empty.
                string tempPathWithoutLx = settingFilePathEndwithlx.Substring(0, settingFilePathEndwithlx.Length - 3);

                //根据需要加载
                ProcessInfHardwareIdDic(settingFilePathEndwithlx);


                // The 32-bit variant replaces "CatalogFile = Win7" with spaces, the 64-bit variant
                // "CatalogFile=Win7" without spaces. Each changes only that exact spelling.
                if (CheckWinVersion.Detect3264() == CheckWinVersion.CPU32)
                {
                    // The hardware id becomes the replacement catalog value. theFileToAddPath must
                    // be the .lx path, because the variant strips three characters from it.
                    returnValue = SwitchLxJiemiThenProcess4xp(theFileToAddPath, hid);
                }
                else
                {
                    returnValue = SwitchLxJiemiThenProcess(theFileToAddPath, hid);
                }

                // The dictionary is saved in both outcomes, so whatever was loaded or added before
                // a failure is still written back.
                if (!returnValue)
                {
                    saveServerIddictionaryToClientXmlfile(tempPathWithoutLx);
                    return false;
                }

                //保存字典
                saveServerIddictionaryToClientXmlfile(tempPathWithoutLx);

                return true;
            }
        }








        /// <summary>
        /// 核心功能函数,返回驱动的位置，因为含有CPU的型号，实质改函数就是一个带CPU学习的函数
        /// 因此不再新增新的函数 
        /// </summary>
        /// <param name="settingFilePathEndwithlx"></param>
        /// <param name="HID"></param>
        /// <returns></returns>
        public string GetDriverPathAndInstall(string settingFilePathEndwithlx, string HID)
        {
            #region 当检验文件或者INF不存在的时候解密所有文件
            // A missing settings file triggers a rebuild from every .lx under its folder. This
            // runs before the lock is taken, and EncryptionAllFiles takes that same lock itself.
            if (!File.Exists(settingFilePathEndwithlx))
            {
                //检索该目录下的所有Inf
                EncryptionAllFiles(Directory.GetParent(settingFilePathEndwithlx).ToString());
            }
            #endregion


            lock (lockForGetInstance)
            {
                #region 数据初始化
                //初始化函数中使用的局部变量
                string tempPathWithoutLx = settingFilePathEndwithlx.Substring(0, settingFilePathEndwithlx.Length - 3); //校验码文件绝对路径，去掉后缀
                // The lookup key is HID followed by this platform string, lower-cased, which must
                // match how keys were stored.
                string detectplatform = CheckWinVersion.Detect3264();


                #endregion 环境初始化成功


                #region 检查和预处理   
                //当获取到Inf的时候，直接根据路径查询返回，如果没有再说
                if (ProcessInfHardwareIdDic(settingFilePathEndwithlx))
                {
                    //如果保存的位置中有关系,就不操作
                    string tmp = HID + detectplatform;
                    // A hit returns the stored relative .lx path. A miss, or a map that could not
                    // be loaded, falls through to null.
                    if (InfHardwareIdDic.ContainsKey(tmp.ToLower())) //当设备ID在输出值汇总返回
                    {
                        return InfHardwareIdDic[tmp.ToLower()];
                    }
                }
                else
                {
                    Logger.Logger.GetLogger(this).Error("锁操作 获取INF驱动的路径操作失败");
                }
                #endregion
                return null;
            }
        }
        /// <summary>
        /// 用于对系统目前存在的驱动与最新的驱动检测更新
        /// </summary>
        /// <param name="tempDriverPath"></param>
        public bool UpdateDriver(string tempDriverPath)
        {
            lock (lockForGetInstance)
            {
                // Installed driver folders live in Driver under the current working directory.
                // That folder must exist, because GetDirectories below throws otherwise.
                String KeyString = Directory.GetCurrentDirectory() + "\\Driver";
                //检测源目录是否存在
                if (!Directory.Exists(tempDriverPath))
                {
                    Logger.Logger.GetLogger(this).Error("补充新的驱动到路径的时候，发现源目录不存在");
                    return false;
                }




                //检测源num文件是否存在
                string[] DirectoryClientList = Directory.GetDirectories(tempDriverPath);
                string[] DirectoryServerList = Directory.GetDirectories(KeyString);
                if (DirectoryClientList.Length == 0)
                {
                    Logger.Logger.GetLogger(this).Error("补充新的驱动到路径的时候，源目录文件为空");
                    return false;
                }

                if (DirectoryServerList.Length != 0)
                {
                    foreach (var item in DirectoryClientList)
                    {
                        int findIndex = item.LastIndexOf("\\");
                        // Substring keeps the leading backslash, so "C:\tmp\num3" gives "\num3".
                        // That makes the EndsWith test below match the whole folder name rather
                        // than a tail such as "xnum3".
                        string DriverFileNum = item.Substring(findIndex);
                        // Only staged folders whose name contains "num", and whose installed
                        // counterpart has a num file, take part in the carry-over.
                        if (DriverFileNum.Contains("num") && File.Exists(KeyString + DriverFileNum + "\\num"))
                        {
                            // File.Move fails when the destination exists, so a stale num_old is
                            // removed first. The installed num file is then carried into the new
                            // folder as num_old before that folder replaces the installed one; a
                            // folder not installed yet has no num file to carry.
                            if (File.Exists(tempDriverPath + DriverFileNum + "\\num_old"))
                            {
                                File.Delete(tempDriverPath + DriverFileNum + "\\num_old");
                            }
                            File.Move(KeyString + DriverFileNum + "\\num", tempDriverPath + DriverFileNum + "\\num_old");
                        }



                        bool wasfound = false; //标记是否发现过
                        foreach (var item2 in DirectoryServerList)
                        {

                            //当host的驱动包含重复文件的是用新目录修改掉老的文件夹
                            if (item2.EndsWith(DriverFileNum))
                            {
                                // A failure here logs and returns false, leaving earlier folders
                                // already moved and the staging directory still in place.
                                try
                                {
                                    Directory.Delete(item2, true);
                                    Directory.Move(item, item2);
                                    wasfound = true;
                                    break;
                                }
                                catch (Exception e)
                                {
                                    Logger.Logger.GetLogger(this).Error("补充新的驱动到路径的时候，删除与添加文件夹操作失败", e);
                                    return false;
                                }
                            }
                        }


                        // No installed folder has that name, so the staged one is added as new.
                        // This move is not inside a try, so its exceptions reach the caller.
                        if (!wasfound)//增加新的文件夹
                        {
                            Directory.Move(item, KeyString + DriverFileNum);
                        }

                    }
                }
                else//这个里面是空的,特殊处理当是空的情况
                {
                    // With no installed folders there is nothing to replace or carry over, so
                    // every staged folder is simply moved in.
                    foreach (var item in DirectoryClientList)
                    {
                        int findIndex = item.LastIndexOf("\\");
                        string DriverFileNum = item.Substring(findIndex);
                        Directory.Move(item, KeyString + DriverFileNum);

                    }
                }


                // The staging directory is removed together with whatever remains in it once all
                // folders are moved.
                Directory.Delete(tempDriverPath, true);
                return true;
            }



        }



        /// <summary>
        /// 解密Inf文件，用于处理纯粹对inf文件进行解密的操作
        /// </summary>
        /// <param name="infDriverPathWithLx">Inf文件包含lx的绝对路径</param>
        /// <returns></returns>
        public bool UnEncryptionFiles(string infDriverPathWithLx)
        {
            lock (lockForGetInstance)
            {
                //加后缀
                string tempPathWithoutLx = infDriverPathWithLx.Substring(0, infDriverPathWithLx.Length - 3);
                // Decrypts to the same path without its last three characters. The .lx file is
                // left in place, and the outcome of DecryptData decides the return value.
                if (!EnciphermentUtils.EnciphermentUtils.DecryptData(infDriverPathWithLx, tempPathWithoutLx))
                {
                    Logger.Logger.GetLogger(this).Error("批量解密操作如果明文文件存在会解密失败");
                    return false;
                }//明文覆盖失败


                return true;
            }

        }

        /// <summary>
        /// Despite the name, this decrypts every .lx file in the folder and its subfolders and
        /// passes each plain copy to ParseInf, which encrypts it back and records its ids. The
        /// dictionary is not cleared first, so entries accumulate. It is saved once at the end, and
        /// only if any .lx was found.
        /// </summary>
        public void EncryptionAllFiles(string drierDirectoryPath)
        {
            lock (lockForGetInstance)
            {
                string[] infDriversNames = Directory.GetFiles(drierDirectoryPath, "*.lx", SearchOption.AllDirectories);
                if (infDriversNames.Length != 0)
                {
                    foreach (var item in infDriversNames)
                    {
                        // Drops the ".lx" suffix to name the plain copy. The result of DecryptData
                        // is not checked.
                        string unencryptionInfpath = item.Substring(0, item.Length - 3);
                        //解密一个Inf文件
                        EnciphermentUtils.EnciphermentUtils.DecryptData(item, unencryptionInfpath);
                        ParseInf(unencryptionInfpath);

                    }
                    saveServerIddictionaryToClientXmlfile(drierDirectoryPath + NetStrCompare.xmlFileName);
                }
            }
        }
        /// <summary>
        /// Works like EncryptionAllFiles but starts from plain .inf files. ParseInf leaves an .lx
        /// beside each one and deletes the .inf.
        /// </summary>
        public void EncryptionAllFilesInf(string drierDirectoryPath)
        {
            lock (lockForGetInstance)
            {

                string[] infDriversNames = Directory.GetFiles(drierDirectoryPath, "*.inf", SearchOption.AllDirectories);

                if (infDriversNames.Length != 0)
                {

                    foreach (var item in infDriversNames)
                    {
                        ParseInf(item);
                    }

                    //保存字典
                    saveServerIddictionaryToClientXmlfile(drierDirectoryPath + NetStrCompare.xmlFileName);
                }
            }

        }



        /// <summary>
        /// Step3.1:取32位中解密INF文件
        /// </summary>
        /// <param name="infFilepathwithlx">inf文件</param>
        /// <param name="enkey">检验码</param>
        /// <returns></returns>
        private bool SwitchLxJiemiThenProcess4xp(string infFilepathwithlx, string enkey)
        {
            //inifilepath 包含lx后缀
            if (!File.Exists(infFilepathwithlx))
            {
                // The .lx file is required. Without it, nothing is changed and false is returned.
                return false;
            }

            //加后缀
            string tempPathWithoutLx = infFilepathwithlx.Substring(0, infFilepathwithlx.Length - 3);
            EnciphermentUtils.EnciphermentUtils.DecryptData(infFilepathwithlx, tempPathWithoutLx);
            // From here the encrypted copy is gone, so the plain file is the only copy until
            // ParseInf encrypts it again.
            File.Delete(infFilepathwithlx);//删除加密文件

            //不需要再加lx后缀
            int pointfind = tempPathWithoutLx.LastIndexOf("\\"); //寻找最后一个”\“
            int dotfind = tempPathWithoutLx.LastIndexOf('.');
            String hou = tempPathWithoutLx.Substring(dotfind); //.inf后缀
            // Builds a temporary name in the same folder that keeps the extension, for example
            // "D:\drv\a\x.inf" → "D:\drv\a\启动Inf.inf". The edited text is written there first and
            // then moved over the original name.
            string InitialInfkey = tempPathWithoutLx.Remove(pointfind) + "\\启动Inf" + hou; //设置启动Inf

            //替换拐角++
            try
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(new FileStream(tempPathWithoutLx, FileMode.Open));
                // 使用StreamReader类来读取文件
                String str = sr.ReadToEnd();
                // Only exact matches are replaced. An INF without that spelling is copied
                // unchanged and is still parsed.
                str = str.Replace("CatalogFile = Win7",
                                                "CatalogFile = " + enkey);


                System.IO.StreamWriter sw = new System.IO.StreamWriter(InitialInfkey);
                // 使用StreamWriter类来写
                sw.Write(str);

                // The reader must be closed before the original plain file is deleted below.
                sr.Dispose();
                sw.Dispose();


            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("解密路径Instance时替换拐角", e);
                return false;
            }

            // Puts the edited copy under the original name. ParseInf then encrypts it to the
            // original .lx path, records its ids and deletes it.
            File.Delete(tempPathWithoutLx);
            File.Move(InitialInfkey, tempPathWithoutLx);

            ParseInf(tempPathWithoutLx);
            return true;
        }




        /// <summary>
        /// Step3.1:取64位中解密INF文件
        /// </summary>
        /// <param name="infFilepathwithlx">inf文件</param>
        /// <param name="enkey">检验码</param>
        /// <returns></returns>
        private bool SwitchLxJiemiThenProcess(string infFilepathwithlx, string enkey)
        {
            // The .lx file is required here too. Without it, false is returned before anything is
            // decrypted or deleted.
            if (!File.Exists(infFilepathwithlx))
            {
                return false;
            }

            //inifilepath 包含lx后缀
            string tempPathWithoutLx = infFilepathwithlx.Substring(0, infFilepathwithlx.Length - 3);
            EnciphermentUtils.EnciphermentUtils.DecryptData(infFilepathwithlx, tempPathWithoutLx);
            File.Delete(infFilepathwithlx);//删除加密文件

            //不需要再加lx后缀
            int pointfind = tempPathWithoutLx.LastIndexOf("\\");
            int dotfind = tempPathWithoutLx.LastIndexOf('.');
            String hou = tempPathWithoutLx.Substring(dotfind);
            // Uses the same temporary "启动Inf" name in the INF's folder as the 32-bit variant.
            string InitialInfkey = tempPathWithoutLx.Remove(pointfind) + "\\启动Inf" + hou;

            //替换拐角++
            try
            {
                // Same flow as the 32-bit variant, with the unspaced catalog line.
                System.IO.StreamReader sr = new System.IO.StreamReader(new FileStream(tempPathWithoutLx, FileMode.Open));
                // 使用StreamReader类来读取文件
                String str = sr.ReadToEnd();
                str = str.Replace("CatalogFile=Win7",
                                                "CatalogFile = " + enkey);


                System.IO.StreamWriter sw = new System.IO.StreamWriter(InitialInfkey);
                // 使用StreamWriter类来写
                sw.Write(str);

                sr.Dispose();
                sw.Dispose();


            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(this).Error("解密路径Instance时替换拐角", e);
                return false;
            }
            // Same swap as the 32-bit variant: the edited copy replaces the plain file, which
            // ParseInf then encrypts and deletes.
            File.Delete(tempPathWithoutLx);
            File.Move(InitialInfkey, tempPathWithoutLx);


            ParseInf(tempPathWithoutLx);
            return true;
        }






        /// <summary>
        /// Step 3.3 对文件进行解析
        /// </summary>
        /// <param name="infDriverPath"></param>
        public void ParseInf(string infDriverPath)
        {
            // ParseInf is called both on its own and from methods that already hold this lock. The
            // re-entrant lock lets the nested call go ahead on the same thread.
            lock (lockForGetInstance)
            {
                //生成加密后的lx文件
                string destLx = infDriverPath + ".lx";
                // Encryption runs before parsing. A failure is only logged, and the ids are still
                // recorded against the .lx path.
                if (!EnciphermentUtils.EnciphermentUtils.EncryptData(infDriverPath, destLx))
                {
                    Logger.Logger.GetLogger(this).Error("给inf文件添加lx时，文件失败");
                }

                try
                {
                    using (FileStream fs = new FileStream(infDriverPath, FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            string tempStr = null;
                            while ((tempStr = sr.ReadLine()) != null)
                            {
                                // The stored value is the .lx path with the application base
                                // directory removed. For example, base "C:\app\" and
                                // "C:\app\Driver\1\x.inf.lx" give "Driver\1\x.inf.lx".
                                string Fileliststr = destLx.Replace(AppDomain.CurrentDomain.BaseDirectory, null);
                                this.processDic(tempStr, Fileliststr, this.InfHardwareIdDic);
                            }
                        }
                    }

                    try
                    {
                        // The plain INF is deleted only after reading succeeded. A delete failure
                        // is logged separately, so parsing still counts as done.
                        File.Delete(infDriverPath);
                    }
                    catch (Exception err)
                    {
                        Logger.Logger.GetLogger(this).Error("操作完成后删除inf驱动文件失败", err);
                    }

                    return;
                }
                catch (Exception e)
                {
                    // Open or read errors end up here, leaving the plain file in place along with
                    // any ids already added from earlier lines.
                    Logger.Logger.GetLogger(this).Error("对inf文件解析失败", e);
                    return;
                }


            }
        }




    }
}
