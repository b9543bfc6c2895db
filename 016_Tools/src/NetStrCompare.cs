using System.IO;

namespace Tools
{
    public static class NetStrCompare
    {
        /// <summary>
        /// 驱动目录下硬件ID字典的XML文件名（接在目录路径之后）
        /// </summary>
        public static readonly string xmlFileName = Path.DirectorySeparatorChar + "InfHardwareIdDic.xml";
    }
}
