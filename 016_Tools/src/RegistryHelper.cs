using System;
using Microsoft.Win32;

namespace Tools
{
    /// <summary>
    /// 注册表值的读写
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// 写入（必要时创建子键），返回是否成功
        /// </summary>
        public static bool createValue(RegistryKey rootKey, string subKey, string name, object value)
        {
            try
            {
                using (RegistryKey key = rootKey.CreateSubKey(subKey))
                {
                    key.SetValue(name, value);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(RegistryHelper)).Error("写注册表失败：" + subKey + "\\" + name, ex);
                return false;
            }
        }

        /// <summary>
        /// 读取，子键或值不存在、无权限时返回 null
        /// </summary>
        public static object getValue(RegistryKey rootKey, string subKey, string name)
        {
            try
            {
                using (RegistryKey key = rootKey.OpenSubKey(subKey))
                {
                    return key == null ? null : key.GetValue(name);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(typeof(RegistryHelper)).Error("读注册表失败：" + subKey + "\\" + name, ex);
                return null;
            }
        }
    }
}
