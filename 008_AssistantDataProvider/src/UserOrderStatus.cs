/*
 * Tracks, for one user, how many orders are committed and how many are still left, and raises an
 * event after each change. The two counters have separate locks. Committing an order first raises
 * the committed count and then lowers the left count, each under its own lock. Handlers run
 * synchronously on the caller's thread while the matching lock is held, and they receive null as
 * EventArgs.
 */
using System;

using LOGGER = Logger.Logger;

namespace AssistantDataProvider
{
    public class UserOrderStatus
    {
        private LocalUserInfo m_user_info;
        public LocalUserInfo UserInfo
        {
            get { return m_user_info; }
        }
        /// <summary>
        /// Example: UserName "u1" with StaffName "s1" gives "u1[s1]"; a null or empty StaffName
        /// gives just "u1".
        /// </summary>
        public string UserName
        {
            get
            {
                if (string.IsNullOrEmpty(UserInfo.StaffName))
                {
                    return UserInfo.UserName;
                }
                else
                {
                    return string.Format("{0}[{1}]", UserInfo.UserName, UserInfo.StaffName);
                }



            }
        }


        private int m_committed_order_count;
        private object obj_committed_order_count;
        private int m_left_order_count;
        private object obj_left_order_count;

        /// <summary>
        /// Read without taking its lock, so a reader may see the value between the committed and
        /// left updates.
        /// </summary>
        public int CommittedOrderCount
        {
            get { return m_committed_order_count; }
        }
        public int LeftOrderCount
        {
            get { return m_left_order_count; }
        }


        public delegate void UserOrderStatusChangedEvent(object sender, EventArgs e);
        public event UserOrderStatusChangedEvent CommittedOrderCountChanged;
        public event UserOrderStatusChangedEvent LeftOrderCountChanged;
        public event UserOrderStatusChangedEvent OrderFinished;

        void fireCommittedOrderCountChanged()
        {
            if (CommittedOrderCountChanged != null)
            {
                CommittedOrderCountChanged(this, null);
            }
        }
        void fireLeftOrderCountChanged()
        {
            if (LeftOrderCountChanged != null)
            {
                LeftOrderCountChanged(this, null);
            }
        }
        void fireOrderFinished()
        {
            if (OrderFinished != null)
            {
                OrderFinished(this, null);
            }
        }



        public UserOrderStatus(LocalUserInfo userInfo)
        {
            this.obj_committed_order_count = new object();
            this.obj_left_order_count = new object();
            m_user_info = userInfo;
        }



        /// <summary>
        /// Adds v as given, so a negative v lowers the count.
        /// </summary>
        internal void increaseLeftOrderCount(int v)
        {
            lock (obj_left_order_count)
            {
                m_left_order_count += v;
                fireLeftOrderCountChanged();
            }
        }

        internal void increaseLeftOrderCount()
        {
            lock (obj_left_order_count)
            {
                m_left_order_count++;
                fireLeftOrderCountChanged();
            }
        }


        /// <summary>
        /// Moves one order from left to committed. Between the two locks the order is counted in
        /// both totals, and the left count goes below zero if it was already 0.
        /// </summary>
        internal void increaseCommittedOrderCount()
        {
            lock (this.obj_committed_order_count)
            {
                m_committed_order_count++;
                fireCommittedOrderCountChanged();
            }
            lock (this.obj_left_order_count)
            {
                m_left_order_count--;
                fireLeftOrderCountChanged();
            }
        }
    }
}
