using WebAPI;

namespace ClientUtils
{
    /// <summary>
    /// 服务器列表：登录配置（045 LoginWebAPI，缓存在当前目录下的 Xf_Config）中的登录、注销和 WebService 地址
    /// </summary>
    public class ServerListManager
    {
        private static ServerListManager sInstance;
        private static object sInstanceLock = new object();

        private ServerListManager() { }

        public static ServerListManager GetInstance()
        {
            lock (sInstanceLock)
            {
                if (sInstance == null)
                {
                    sInstance = new ServerListManager();
                }
            }
            return sInstance;
        }

        /// <summary>
        /// 在后台读取服务器列表（本地缓存或网络），之后的登录直接使用
        /// </summary>
        public void init()
        {
            LoginWebAPI.get_web_info(info =>
            {
                Logger.Logger.GetLogger(this).Info("server list " + (info != null ? "loaded: " + info.UrlContext : "not available"));
            });
        }
    }
}
