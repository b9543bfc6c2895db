using System.Collections.Generic;
using MobileUtil2;
using Tools;

namespace DynaimicInterface.SilentUtils {
    /// <summary>
    /// Silent installs for the phone in hand.
    /// </summary>
    public interface ISilentManager {
        void Init(ClientTypeMode clientTypeMode);

        void AddSilentTask(List<ISilentTask> tasks);

        void Start(IMobile mobile);

        void Stop();

        void SetInstalledString(string installedString);

        void ClearSilentTaskList();
    }
}
