namespace ClientUtils
{
    /// <summary>
    /// 旧接口 IWelraLixOld.BeginLogin 的登录参数
    /// </summary>
    public class LoginParam
    {
    }
}
