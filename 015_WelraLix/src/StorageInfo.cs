/*
 * Plain data holder for a phone's storage figures: available and total space for the SD card and
 * for internal memory. Each property reads and writes its backing field directly with no
 * validation, so nothing keeps an available size at or below its total, and the unit is whatever
 * the caller supplies.
 */
using FileManager;
using Tools;

namespace WelraLix
{
    /// <summary>
    /// 手机存储空间信息
    /// </summary>
    public class StorageInfo
    {
        private long _sdAvailableSize;
        /// <summary>
        /// 手机SD卡剩余空间
        /// </summary>
        public long SdAvailableSize
        {
            get { return _sdAvailableSize; }
            set { _sdAvailableSize = value; }
        }

        private long _sdTotalSize;
        /// <summary>
        /// 手机SD卡总空间
        /// </summary>
        public long SdTotalSize
        {
            get { return _sdTotalSize; }
            set { _sdTotalSize = value; }
        }

        private long _memoryAvailableSize;
        /// <summary>
        /// 手机内存剩余空间
        /// </summary>
        public long MemoryAvailableSize
        {
            get { return _memoryAvailableSize; }
            set { _memoryAvailableSize = value; }
        }

        private long _memoryTotalSize;
        /// <summary>
        /// 手机内存总空间
        /// </summary>
        public long MemoryTotalSize
        {
            get { return _memoryTotalSize; }
            set { _memoryTotalSize = value; }
        }
    }
}
