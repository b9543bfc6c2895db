/*
 * Holds extra data kept with a local order: a silent-order flag, three string fields named after
 * app MD5 groups, and a list of failure descriptions. It takes control of binary serialization
 * through ISerializable: GetObjectData writes the five values under fixed key names, and the
 * protected constructor reads them back by the same keys. Any value that cannot be read is logged
 * and replaced with its type's default, so the object is still built.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AssistantDataProvider
{
    /// <summary>
    /// 本地订单扩展相关数据
    /// </summary>
    [Serializable]
    public class LocalOrderExtend : ISerializable
    {
        public bool IsSilentOrder { get; set; }
        public string SUCCEE_APPS_MD5 { get; set; }
        public string FAIL_APPS_MD5 { get; set; }
        public string REPEAT_APPS_MD5 { get; set; }
        public List<string> FAIL_APPS_DESC { get; set; }

        /// <summary>
        /// Starts a new order as not silent; the deserialization constructor chains here first and
        /// then overwrites the flag.
        /// </summary>
        public LocalOrderExtend()
            : base()
        {
            IsSilentOrder = false;
        }

        /// <summary>
        /// 从本地反系列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LocalOrderExtend(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Keys must match the ones written in GetObjectData exactly; a renamed key makes that
            // field come back as its default (false or null).
            IsSilentOrder = GetSerializationValue<bool>(info, "IsSilentOrder");
            SUCCEE_APPS_MD5 = GetSerializationValue<string>(info, "SUCCEE_APPS_MD5");
            FAIL_APPS_MD5 = GetSerializationValue<string>(info, "FAIL_APPS_MD5");
            REPEAT_APPS_MD5 = GetSerializationValue<string>(info, "REPEAT_APPS_MD5");
            FAIL_APPS_DESC = GetSerializationValue<List<string>>(info, "FAIL_APPS_DESC");
        }

        /// <summary>
        /// 值写入内存序列化前
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each value is stored with an explicit type so the constructor's GetValue with the
            // same type can read it back.
            info.AddValue("IsSilentOrder", IsSilentOrder, typeof(bool));
            info.AddValue("SUCCEE_APPS_MD5", SUCCEE_APPS_MD5, typeof(string));
            info.AddValue("FAIL_APPS_MD5", FAIL_APPS_MD5, typeof(string));
            info.AddValue("REPEAT_APPS_MD5", REPEAT_APPS_MD5, typeof(string));
            info.AddValue("FAIL_APPS_DESC", FAIL_APPS_DESC, typeof(List<string>));
        }

        /// <summary>
        /// SerializationInfo.GetValue throws when a key is absent or cannot be converted; this
        /// catch turns that into default(T), for example false for the bool and null for the
        /// strings and list.
        /// </summary>
        private T GetSerializationValue<T>(SerializationInfo info, string key)
        {
            try
            {
                return (T)info.GetValue(key, typeof(T));
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("反序列化订单扩展发生异常", ex);
                return default(T);
            }
        }

    }
}
