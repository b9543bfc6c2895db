/*
 * GetInstance creates one AppStateManager on its first call and returns that same object after
 * that; it holds the INIT, RUNNING or CLOSING state, and creating it sets Global.mCurDir from
 * Global.GetCurDir().
 */
namespace VELRINIX.BLL
{
    public class AppStateManager
    {
        public static AppStateManager sInstance;

        public static AppStateManager GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new AppStateManager();
            }

            return sInstance;
        }

        public enum AppState
        {
            INIT,
            RUNNING,
            CLOSING
        }

        private AppState mAppState;

        public AppState State
        {
            get { return mAppState; }
            set { mAppState = value; }
        }

        public AppStateManager()
        {
            Global.mCurDir = Global.GetCurDir();
        }
    }
}
