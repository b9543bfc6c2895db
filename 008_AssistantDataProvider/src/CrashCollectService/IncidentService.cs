/*
 * Keeps one lazily created instance whose constructor starts a repeating timer, and reports the
 * current date together with a fixed event code.
 */
using System;
using LOGGER = Logger.Logger;

namespace CrashCollectService
{
    //条目服务
    class IncidentService
    {
        public static IncidentService sInstance;
        public static IncidentService getInstance() { if (sInstance == null) { sInstance = new IncidentService(); } return sInstance; }

        int MaxOneUpload;

        System.Threading.Timer mTimerSchedule;
        public void GetEventInfo(out string event_time, out int event_code)
        {
            // Gives the local date only, with no time part; the code that goes with it is always
            // 1.
            event_time = DateTime.Now.ToString(@"yyyy-MM-dd");
            event_code = 1;

            return;
        }

        IncidentService()
        {
            MaxOneUpload = 300 * 1000;//5分钟
            start();
        }
        void start()
        {
            //在类构造函数中启动定时器,正常情况只有一次初始化,是不需要释放会被回收的
            mTimerSchedule = new System.Threading.Timer(schedule_doit);
            // A due time of 0 fires the callback at once, and then again every MaxOneUpload
            // milliseconds (300000).
            mTimerSchedule.Change(0, MaxOneUpload);
        }
        void schedule_doit(object state)
        {
            return;

        }
    }
}
