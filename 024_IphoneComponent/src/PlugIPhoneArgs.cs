using System;

namespace IphoneComponent
{
    /// <summary>
    /// 通报组件装好后请用户插入iPhone
    /// </summary>
    public class PlugIPhoneArgs : EventArgs
    {
    }
}
