/*
 * Keeps a static dictionary of offline login records and persists it as XML in an encrypted file.
 * Init decrypts that file to a plaintext temporary file, reads and deserializes it, then deletes
 * the plaintext. saveUserLoginInfo adds a record and calls save, which serializes the dictionary,
 * writes the plaintext file, encrypts it and deletes the plaintext once encryption succeeds.
 * OfflineLogin and saveUserLoginInfo both call Init first if it has not run, so neither depends on
 * the caller initializing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;

namespace UserLogin
{
    /// <summary>
    /// 离线登陆工具
    /// </summary>
    public class OfflineLoginUtils
    {
        //存储登陆信息的Dictionary
        private static Dictionary<string, OfflineLoginInfo> userLoginInfoList;
        /// <summary>
        /// Set at the start of Init whatever the outcome, so a failed load leaves an empty
        /// dictionary and is not retried on later calls.
        /// </summary>
        private static bool offlineLoginInited = false;
        /// <summary>
        /// Relative names, so both files are resolved against the process's current directory.
        /// </summary>
        private static string loginUsersInfoFile = "LoginUsers.txt";
        private static string encryptedLoginUsersFile = "LoginUsers.secf";
        /// <summary>
        /// 生成一个离线登陆的Key
        /// </summary>
        /// <param name="CompanyAccount"></param>
        /// <param name="Account"></param>
        /// <returns></returns>
        private static string GenerateKey(string CompanyAccount, string Account)
        {
            // A null part formats as empty, e.g. ("c1", "u1") gives "c1-u1" and ("u1", null) gives
            // "u1-".
            return string.Format(@"{0}-{1}", CompanyAccount, Account);
        }
        /// <summary>
        /// 获得用户列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, OfflineLoginInfo> getUsers()
        {
            // Returns the shared dictionary itself, which is null until Init has run.
            return userLoginInfoList;
        }
        /// <summary>
        /// 用户离线登陆
        /// </summary>
        /// <param name="companyAccount"></param>
        /// <param name="type"></param>
        /// <param name="password"></param>
        /// <param name="account"></param>
        /// <param name="clientversion"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public static OfflineLoginInfo OfflineLogin(string companyAccount, string type, string password, string account, string clientversion, out object error)
        {
            // Loads saved records on first use.
            if (userLoginInfoList == null || !offlineLoginInited)
            {
                Init();
            }
            //如果数据加载为空，表明没有离线登陆过的用户
            if (userLoginInfoList.Count == 0)
            {
                // An empty dictionary also results from a missing, undecryptable or unreadable
                // file, since Init falls back to empty in each case.
                error = "没有离线登陆过的用户，不能离线登陆.";
                return null;
            }
            //与保存时的Key一致：企业登录为企业帐号-职员帐号，无企业帐号时为用户帐号-
            string key = string.IsNullOrEmpty(companyAccount) ? GenerateKey(account, null) : GenerateKey(companyAccount, account);
            //如果能找到该用户
            if (userLoginInfoList.ContainsKey(key))
            {
                //根据用户名找到该用户，用传入的密码验证该用户是否有权限离线登陆
                OfflineLoginInfo info = userLoginInfoList[key];
                //如果密码正确，则表明用户可以登陆
                if (password.Equals(info.PassWord))
                {
                    // On success error is null and the stored record, not a copy, is returned.
                    error = null;
                    return info;
                }
                else
                {
                    error = "密码错误或用户名错误";
                }
            }
            else
            {
                // Every failing path sets error to a message and returns null.
                error = "该用户没有离线登陆过,请换用户登陆.";
            }
            return null;
        }
        /// <summary>
        /// 保存登陆用户的信息
        /// </summary>
        /// <param name="info"></param>
        public static void saveUserLoginInfo(OfflineLoginInfo info)
        {
            if (userLoginInfoList == null || !offlineLoginInited)
            {
                Init();
            }
            // The key is built from the record's own fields, e.g. UserLoginName "u1" and
            // StaffLoginName "s1" give "u1-s1".
            string key = GenerateKey(info.UserLoginName, info.StaffLoginName);
            //如果没有保存过该用户的登陆信息，则添加该用户的登陆信息
            if (!userLoginInfoList.ContainsKey(key))
            {
                // An existing key keeps its old record, yet the file is still rewritten below.
                userLoginInfoList.Add(key, info);
            }
            //重新保存
            save();
        }
        /// <summary>
        /// Writes the whole dictionary each time, so the file always mirrors memory after a
        /// successful save.
        /// </summary>
        private static void save()
        {
            //序列化
            string str = SerializeUtils.Serialize<OfflineLoginInfo>(userLoginInfoList);
            FileStream fs = null;
            try
            {
                fs = new FileStream(loginUsersInfoFile, FileMode.OpenOrCreate, FileAccess.Write);
            }
            catch (Exception)
            {
                // If the plaintext file cannot be opened, nothing is written or encrypted and the
                // record lives only in memory until the process ends.
                return;
            }
            if (fs != null)
            {
                StreamWriter w = new StreamWriter(fs);
                // AutoFlush pushes the written text into the stream before fs.Close below, without
                // the writer itself being closed.
                w.AutoFlush = true;
                w.Write(str);
            }
            fs.Close();
            if (File.Exists(encryptedLoginUsersFile))
            {
                // The old encrypted file is removed before EncryptData produces a new one from the
                // plaintext.
                File.Delete(encryptedLoginUsersFile);
            }
            if (EnciphermentUtils.EnciphermentUtils.EncryptData(loginUsersInfoFile, encryptedLoginUsersFile))
            {
                // The plaintext is deleted only when encryption reports success.
                File.Delete(loginUsersInfoFile);
            }
        }
        /// <summary>
        /// 初始化离线登陆工具
        /// </summary>
        public static void Init()
        {
            offlineLoginInited = true;
            // A false result, for example when no encrypted file exists yet, means no saved users.
            if (!EnciphermentUtils.EnciphermentUtils.DecryptData(encryptedLoginUsersFile, loginUsersInfoFile))
            {
                userLoginInfoList = new Dictionary<string, OfflineLoginInfo>();
                return;
            }
            String temp;
            try
            {
                FileStream fs = new FileStream(loginUsersInfoFile, FileMode.Open, FileAccess.Read);
                StreamReader s = new StreamReader(fs);
                temp = s.ReadToEnd();
                fs.Close();
            }
            catch (Exception)
            {
                // Any read failure yields an empty dictionary and removes any plaintext left
                // behind.
                userLoginInfoList = new Dictionary<string, OfflineLoginInfo>();
                if (File.Exists(loginUsersInfoFile))
                {
                    File.Delete(loginUsersInfoFile);
                }
                return;
            }
            //读取XML中的数据，反序列化为Dictionary
            if (String.IsNullOrEmpty(temp))
            {
                userLoginInfoList = new Dictionary<string, OfflineLoginInfo>();
            }
            else
            {
                try
                {
                    // Malformed XML, or two KeyValue entries with the same Key, throw here and are
                    // caught below.
                    userLoginInfoList = SerializeUtils.DeserializeDictionary<OfflineLoginInfo>(temp);
                }
                catch (Exception)
                {
                    userLoginInfoList = new Dictionary<string, OfflineLoginInfo>();
                }
            }
            //删除解密后的明文文件
            if (File.Exists(loginUsersInfoFile))
            {
                // Runs after both the empty and the parsed case, so the decrypted text does not
                // stay on disk.
                File.Delete(loginUsersInfoFile);
            }
        }
    }
}
