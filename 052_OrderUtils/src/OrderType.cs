namespace OrderUtils
{
    /// <summary>
    /// 订单的来由
    /// </summary>
    public enum OrderType
    {
        /// <summary>
        /// 下载安装流程主动结束（停止）时生成的订单
        /// </summary>
        ActiveCloseProcess
    }
}
