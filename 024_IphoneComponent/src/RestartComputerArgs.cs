using System;

namespace IphoneComponent
{
    /// <summary>
    /// 通报组件装好后须重启电脑
    /// </summary>
    public class RestartComputerArgs : EventArgs
    {
    }
}
