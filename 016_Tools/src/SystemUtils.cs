namespace Tools
{
    /// <summary>
    /// The client's record for its daemon service: SetClientInfo keeps what the client reports
    /// about itself, Stop ends the record when the client closes.
    /// </summary>
    public class SystemUtils
    {
        private static readonly SystemUtils sInstance = new SystemUtils();

        private string[] mClientInfo;

        public static SystemUtils GetInstance()
        {
            return sInstance;
        }

        public void SetClientInfo(string name, string clientType, string clientTypeMode, string version, string versionCode)
        {
            mClientInfo = new string[] { name, clientType, clientTypeMode, version, versionCode };
            Logger.Logger.GetLogger(this).Info("client info: " + string.Join(",", mClientInfo));
        }

        public void Stop()
        {
            Logger.Logger.GetLogger(this).Info("stop, client info was set: " + (mClientInfo != null));
            mClientInfo = null;
        }
    }
}
