/*
 * Keeps a singleton pool of OrderRobot workers that all share the OrderOutbox instance, and
 * resizes the pool on a timer. Start stores the version read by SubmitOrder, starts every robot,
 * and arms the timer to fire at once and then every 15 minutes. Stop disables the timer and stops
 * every robot. mLock is always taken before mRobotLock.
 */
using System;
using System.Collections.Generic;

namespace AssistantDataProvider
{
    public class OrderRobotCommand
    {
        public static OrderRobotCommand GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new OrderRobotCommand();
            }
            return sInstance;
        }

        private static OrderRobotCommand sInstance;

        private OrderRobotCommand()
        {
            mRobots = new List<OrderRobot>();
            mRobotLock = new object();

            mIdleRobots = DEFAULT_ROBOTS;

            lock (mRobotLock)
            {
                for (int i = 0; i < mIdleRobots; i++)
                {
                    OrderRobot robot = new OrderRobot(OrderOutbox.GetInstance());
                    mRobots.Add(robot);
                }
            }

            // Created without a due time or period, so the timer stays idle until Start calls
            // Change.
            mRobotTimer = new System.Threading.Timer(
                    OnRobotCountChangeCheck);
        }

        public void Start(string version)
        {
            lock (mLock)
            {
                mVerison = version;
                mRunFlag = true;

                lock (mRobotLock)
                {
                    foreach (OrderRobot robot in mRobots)
                    {
                        robot.Start();

                    }
                }

                // A due time of 0 runs the check at once, then every 900000 ms, which is 15
                // minutes.
                mRobotTimer.Change(0, 15 * 60 * 1000);
            }
        }

        public void Stop()
        {
            lock (mLock)
            {
                mRunFlag = false;

                // Both values set to -1 disable the timer.
                mRobotTimer.Change(-1, -1);

                lock (mRobotLock)
                {
                    foreach (OrderRobot robot in mRobots)
                    {
                        robot.Stop();
                    }
                }
            }
        }

        public string Version
        {
            get
            {
                return mVerison;
            }
        }
        
        private List<OrderRobot> mRobots;

        private object mRobotLock;

        private System.Threading.Timer mRobotTimer;

        private bool mRunFlag = false;

        private object mLock = new object();

        private string mVerison;

        /// <summary>
        /// Target robot count from the last load check; it starts at DEFAULT_ROBOTS and never drops
        /// below 1.
        /// </summary>
        private int mIdleRobots = DEFAULT_ROBOTS;
        private const int DEFAULT_ROBOTS = 1;

        /// <summary>
        /// Does nothing unless started. Starts or stops robots to reach the target from
        /// GetLoadMetrics, stopping surplus robots from the front of the list; for example, 1 robot
        /// and a target of 4 give a diff of 3, so three new robots start.
        /// </summary>
        private void OnRobotCountChangeCheck(object state)
        {
            lock (mLock)
            {
                if (mRunFlag)
                {
                    lock (mRobotLock)
                    {
                        int diff = GetLoadMetrics() - mRobots.Count;
                        if (diff > 0)
                        {
                            for (int i = 0; i < diff; i++)
                            {
                                OrderRobot robot = new OrderRobot(
                                        OrderOutbox.GetInstance());
                                robot.Start();
                                mRobots.Add(robot);
                            }
                        }
                        else if (diff < 0)
                        {
                            diff = 0 - diff;
                            for (int i = 0; i < diff; i++)
                            {
                                mRobots[0].Stop();
                                mRobots.RemoveAt(0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When busy, the target is the incomplete order count divided by 60, so 250 orders give 4
        /// and 30 give 0, raised to 1; otherwise the last target is halved, from 4 to 2 to 1.
        /// </summary>
        private int GetLoadMetrics()
        {
            if (IsBusyLoad())
            {
                int newRobot = OrderOutbox.GetInstance()
                        .GetImcompleteOrderCount() / 60;
                this.mIdleRobots = newRobot > 0 ? newRobot : 1;
            }
            else
            {
                int newRobot = mIdleRobots / 2;
                this.mIdleRobots = newRobot > 0 ? newRobot : 1;
            }

            return mIdleRobots;
        }

        private bool IsBusyLoad()
        {
            // Busy whenever getWorkOrderId returns any response, whatever its ERROR_ID.
            return WebDataProvider.GetInstance().getWorkOrderId() != null;
        }
    }
}
