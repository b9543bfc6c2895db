using System;

namespace ClientUtils
{
    /// <summary>
    /// 音乐传输任务事件的参数
    /// </summary>
    public class MusicTaskArgs : EventArgs
    {
    }
}
