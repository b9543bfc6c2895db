using MobileUtil2;
using Tools;

namespace DynaimicInterface.SilentUtils {
    /// <summary>
    /// Silent installs for the phone in hand. Adding silent tasks joins it with ISilentTask.
    /// </summary>
    public interface ISilentManager {
        void Init(ClientTypeMode clientTypeMode);

        void Start(IMobile mobile);

        void Stop();

        void SetInstalledString(string installedString);

        void ClearSilentTaskList();
    }
}
