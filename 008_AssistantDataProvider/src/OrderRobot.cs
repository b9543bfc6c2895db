/*
 * Runs a background uploader that drains an OrderOutbox, sending local orders and flow records to
 * a web service through a small state machine. Start and Stop, under one lock, forward to the
 * current OrderRobotState. RestState.Start switches to WorkState and launches a worker thread
 * whose loop calls State.Work every 100 ms. WorkState polls the outbox: an order goes to
 * SubmitState, which fetches a work order id and then hands the order to BaseSubmitState, while a
 * flow record goes to BaseSubmitState directly. Each submit state returns to WorkState on success
 * or after five failed attempts, and Stop from any working state returns the robot to RestState.
 */
using System;
using System.Collections.Generic;
using WebDataType;
using System.Web.Services.Protocols;
using Tools;

namespace AssistantDataProvider
{
    public class OrderRobot
    {
        /// <summary>
        /// Set by StartWork and cleared by each working state's Stop; WorkLoop and the submit
        /// states check it before doing anything.
        /// </summary>
        private bool mRunFlag = false;

        /// <summary>
        /// The thread the current run belongs to; WorkLoop exits when it is running on any other
        /// thread, so a loop left over from an earlier Start ends once StartWork replaces this
        /// field.
        /// </summary>
        private System.Threading.Thread mWorker;

        private OrderOutbox mOutbox;

        /// <summary>
        /// Start, Stop and every WorkLoop step hold this lock, so Start or Stop waits until a
        /// running Work call, including its network calls or its one-second sleep, has finished.
        /// </summary>
        private object mLock = new object();

        public OrderRobot(OrderOutbox outbox)
        {
            mOutbox = outbox;

            // A new robot begins at rest and runs nothing until Start.
            mState = new RestState(this, mOutbox);
        }

        /// <summary>
        /// The setter is internal so the nested states can switch the robot's state; every
        /// transition installs a new state object rather than changing the current one.
        /// </summary>
        public OrderRobotState State
        {
            get { return mState; }
            internal set { mState = value; }
        }

        private OrderRobotState mState;

        public void Start()
        {
            lock (mLock)
            {
                // Only RestState reacts to Start; in every other state it does nothing, so calling
                // Start twice does not create a second worker thread.
                State.Start();
            }
        }

        public void Stop()
        {
            lock (mLock)
            {
                State.Stop();
            }
        }

        /// <summary>
        /// One state of the robot: Work is a single step run by WorkLoop, and Start and Stop choose
        /// the next state.
        /// </summary>
        public abstract class OrderRobotState
        {
            protected OrderRobot mRobot;

            protected OrderOutbox mOutbox;

            public OrderRobotState(OrderRobot robot, OrderOutbox outbox)
            {
                mRobot = robot;
                mOutbox = outbox;
            }

            public abstract void Work();

            public abstract void Start();

            public abstract void Stop();
        }

        private class RestState : OrderRobotState
        {
            public RestState(OrderRobot robot, OrderOutbox outbox)
                : base(robot, outbox)
            {
            }

            public override void Work()
            {
                ;
            }

            public override void Start()
            {
                // The state is switched before the thread starts, and the new thread must wait for
                // the lock held by Start, so its first pass already sees WorkState.
                mRobot.State = new WorkState(mRobot, mOutbox);
                mRobot.StartWork();
            }

            public override void Stop()
            {
                ;
            }
        }

        private class WorkState : OrderRobotState
        {
            public WorkState(OrderRobot robot, OrderOutbox outbox)
                : base(robot, outbox)
            {
            }

            /// <summary>
            /// Orders come first: flow records are fetched only when GetNext finds no order, and
            /// with neither, the step sleeps one second while still holding the robot's lock.
            /// </summary>
            public override void Work()
            {
                LocalOrder order;

                if (mOutbox.GetNext(out order))
                {
                    mRobot.State = new SubmitState(mRobot, mOutbox, order);
                }
                else
                {
                    LocalMMFlowRecord flowRecord;
                    if (mOutbox.GetNextMMFlowRecord(out flowRecord))
                    {
                        // Flow records get no failure callback, so after five failed sends nothing
                        // is marked and the robot just goes back to polling.
                        mRobot.State = new BaseSubmitState(mRobot, mOutbox,
                                flowRecord,
                                mRobot.SubmitFlowRecord,
                                mRobot.SucceededMMFlowRecord,
                                null);
                        
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }

            public override void Start()
            {
                ;
            }

            public override void Stop()
            {
                mRobot.mRunFlag = false;
                mRobot.State = new RestState(mRobot, mOutbox);
            }
        }

        private class SubmitState : OrderRobotState
        {
            private LocalOrder mLocal;

            /// <summary>
            /// Counts attempts, not retries: the counter drops before each call, so the fifth
            /// failed response, about 100 ms after the fourth, brings it to 0.
            /// </summary>
            private int mRetriesRemaining = 5;

            public SubmitState(OrderRobot robot, OrderOutbox outbox, LocalOrder local)
                : base(robot, outbox)
            {
                mLocal = local;
            }
            
            public override void Work()
            {
                // With the run flag down this step does nothing and spends no attempt.
                if (mRobot.mRunFlag)
                {
                    mRetriesRemaining--;

                    GetWorkOrderIdRsp ret = WebDataProvider.GetInstance().getWorkOrderId();
                    // Only ERROR_ID "000000" counts as success; a null response or any other code
                    // spends an attempt.
                    if (ret != null && ret.ERROR_ID == "000000")
                    {
                        mLocal.WORK_ORDER_ID = ret.WORK_ORDER_ID;
                        // The id is copied onto the order and saved in the outbox before the order
                        // is handed to BaseSubmitState for upload.
                        mOutbox.SetWorkOrderId(mLocal.ID,
                                mLocal.WORK_ORDER_ID);
                        
                        mRobot.State = new BaseSubmitState(mRobot, mOutbox,
                                mLocal,
                                mRobot.SubmitOrder,
                                mRobot.SucceededOrder,
                                mRobot.FailedOrder);
                    }
                    else
                    {
                        // Once the attempts run out, the order is marked incomplete through
                        // FailedOrder and the robot resumes polling.
                        if (mRetriesRemaining <= 0)
                        {
                            mRobot.FailedOrder(mLocal);
                            mRobot.State = new WorkState(mRobot, mOutbox);
                        }
                    }
                }
            }

            public override void Start()
            {
                ;
            }

            public override void Stop()
            {
                mRobot.mRunFlag = false;
                mRobot.State = new RestState(mRobot, mOutbox);
            }
        }
        
        /// <summary>
        /// Sends one item through a supplied submit function and records the result through
        /// supplied callbacks, so orders and flow records share one retry loop; the item travels as
        /// object.
        /// </summary>
        private class BaseSubmitState : OrderRobotState
        {
            private object mData;
            private int mRetriesRemaining = 5;

            private Func<object, BaseRsp> mSubmitAction;

            private Action<object> mSucceededMarkAction;
            private Action<object> mFailedMarkAction;

            public BaseSubmitState(OrderRobot robot, OrderOutbox outbox,
                    object data, Func<object, BaseRsp> submitAction,
                    Action<object> succeededMarkAction,
                    Action<object> failedMarkAction)
                : base(robot, outbox)
            {
                mData = data;
                mSubmitAction = submitAction;
                mSucceededMarkAction = succeededMarkAction;
                mFailedMarkAction = failedMarkAction;
            }

            public override void Work()
            {
                if (mRobot.mRunFlag)
                {
                    mRetriesRemaining--;

                    BaseRsp ret = mSubmitAction(mData);
                    if (ret != null)
                    {
                        // Both "000000" and "9002" are treated as success: the item is marked done
                        // and the robot returns to polling.
                        if (ret.ERROR_ID == "000000" || ret.ERROR_ID == "9002")
                        {
                            mSucceededMarkAction(mData);
                            mRobot.State = new WorkState(mRobot, mOutbox);
                            return;
                        }
                    }

                    // Reached on a null response or any other code; after the fifth attempt the
                    // response is logged if there is one, the failure callback runs if given, and
                    // the robot returns to polling.
                    if (mRetriesRemaining <= 0)
                    {
                        if (ret != null)
                        {
                            Logger.Logger.GetLogger(this)
                                    .Error("fail on subbmit\nret " + ret);
                        }

                        if (mFailedMarkAction != null)
                        {
                            mFailedMarkAction(mData);
                        }
                        mRobot.State = new WorkState(mRobot, mOutbox);
                    }
                }
            }

            public override void Start()
            {
                ;
            }

            public override void Stop()
            {
                mRobot.mRunFlag = false;
                mRobot.State = new RestState(mRobot, mOutbox);
            }
        }

        internal void StartWork()
        {
            // Set before the thread starts so the thread's first check in WorkLoop passes.
            mRunFlag = true;
            System.Threading.Thread worker = new System.Threading.Thread(
                    WorkLoop);
            mWorker = worker;
            worker.Start();
        }

        internal void StopWork()
        {
            mRunFlag = false;
        }

        /// <summary>
        /// Each pass takes the lock, exits if the run flag is down or another thread is now the
        /// worker, runs one State.Work step, and then sleeps 100 ms outside the lock so Start and
        /// Stop can get in between steps.
        /// </summary>
        private void WorkLoop()
        {
            while (true)
            {
                lock (mLock)
                {
                    if (!mRunFlag || mWorker != System.Threading.Thread.CurrentThread)
                    {
                        break;
                    }

                    State.Work();
                }

                System.Threading.Thread.Sleep(100);
            }
        }

        #region builder methods
        /// <summary>
        /// Builds a FullOrderV2 from a LocalOrder, adds this machine's IP, MAC and the version
        /// stored by OrderRobotCommand.Start, and sends it with SubmitWorkOrder.
        /// </summary>
        private BaseRsp SubmitOrder(object o)
        {
            LocalOrder local = o as LocalOrder;

            FullOrderV2 order = new FullOrderV2();

            order.CLIENT_TYPE = local.CLIENT_TYPE;
            order.CURR_SYSTEM_VERSION = local.CURR_SYSTEM_VERSION;
            order.CUST_NAME = local.CUST_NAME;
            order.CUST_NO = local.CUST_NO;
            order.IMEI = local.IMEI;
            order.IMSI = local.IMSI;
            order.INST_APP_SUCC_SIZE = local.INST_APP_SUCC_SIZE;
            order.INST_APP_SUCC_TIME = local.INST_APP_SUCC_TIME;
            order.IS_LOCAL_DATE_ERROR = local.IS_CREATE_LOCAL_DATE_ERROR;
            order.IS_MONTH_CYCLE = local.IS_MONTH_CYCLE;
            order.IS_OFFLINE_ORDER = local.IS_OFFLINE_ORDER;
            order.LEV_CHANNEL_ID = local.LEV_CHANNEL_ID;
            order.LOCAL_DATE = local.CREATE_LOCAL_DATE;
            order.MOBILE_CONN_TIME = local.MOBILE_CONN_TIME;
            order.MOBILE_INST_ID = local.MOBILE_INST_ID;
            order.MOBILE_MAC_ADDR = local.MOBILE_MAC_ADDR;
            order.MOBILE_NUM = local.MOBILE_NUM;
            order.CLIENT_IP = IPTool.FindLocalIp();
            order.CLIENT_MAC = IPTool.FindMacAddr();
            order.PROD_RUN_VERSION = OrderRobotCommand.GetInstance().Version;
            order.MODEL_ID = local.MODEL_ID;
            order.OPER_USER_ID = local.OPER_USER_ID;
            order.PAY_METHOD = local.PAY_METHOD;
            order.PAY_NO = local.PAY_NO;
            order.PAY_RATE = local.PAY_RATE;
            order.REAL_DL_APP_SIZE = local.REAL_DL_APP_SIZE;
            order.REAL_DL_APP_TIME = local.REAL_DL_APP_TIME;
            order.REMARK = local.REMARK;
            order.RUN_OPER_SYSTEM = local.RUN_OPER_SYSTEM;
            order.SERVICE_ID = local.SERVICE_ID;
            order.SUB_OPER_USER_ID = local.SUB_OPER_USER_ID;
            order.WORK_ORDER_ID = local.WORK_ORDER_ID;

            order.APP_INSTALL_INFO.APP_RPS = local.DOWNLOAD_APPRPS;

            order.F01 = local.MOBILE_BRAND;
            order.F02 = local.MOBILE_TYPE;
            order.F03 = local.MOBILE_MODEL_NAME;
            order.F04 = local.MOBILE_HARDWARE_ID;
            order.F05 = local.MOBILE_VENDOR_NAME;
            order.MOBILE_CID = local.MOBILE_CID;
            
            // Silent orders are sent as "1" and all others as "2".
            order.SILENT_ORDER = local.OrderExtend.IsSilentOrder
                    ? "1" : "2";

            order.APP_INSTALL_INFO.setAppResult(local.SUCCEE_APPS, local.FAIL_APPS,
                    local.REPEAT_APPS,
                    local.OrderExtend.SUCCEE_APPS_MD5,
                    local.OrderExtend.FAIL_APPS_MD5,
                    local.OrderExtend.REPEAT_APPS_MD5,
                    local.OrderExtend.FAIL_APPS_DESC);
            
            // If a hardware lookup throws, the fields after it stay unset and the order is still
            // submitted.
            try
            {
                order.CLIENT_CPU = SystemInfo.GetCpuId();
                order.CLIENT_DISK = SystemInfo.GetMainHardDiskId();
                order.CLIENT_UUID = MonitorInfo.GetInstance().DeviceId;
            }
            catch (System.Exception)
            {
            }

            return WebDataProvider.GetInstance().SubmitWorkOrder(order);
        }

        private void SucceededOrder(object o)
        {
            LocalOrder local = o as LocalOrder;

            // Success callback for orders: marks the order complete in the outbox by its ID.
            mOutbox.CompleteOrder(local.ID);
        }

        private void FailedOrder(object o)
        {
            LocalOrder local = o as LocalOrder;
            
            // Failure callback for orders, called by both SubmitState and BaseSubmitState: marks
            // the order incomplete by its ID.
            mOutbox.IncompleteOrder(local.ID);
        }

        /// <summary>
        /// Pay records are sent as flow click data and every other type as flow give data; each
        /// request holds one entry, a fresh GUID as VERIFY_CODE and the deal date as yyyy-MM-dd
        /// HH:mm:ss.
        /// </summary>
        private BaseRsp SubmitFlowRecord(object o)
        {
            PutFlowClickDataReq flowRecordClick = null;
            
            LocalMMFlowRecord local = o as LocalMMFlowRecord;
            
            if(local.Type == LocalMMFlowRecord.FlowType.Pay)
            {
                flowRecordClick = new PutFlowClickDataReq();
                flowRecordClick.VERIFY_CODE = Guid.NewGuid().ToString();
                flowRecordClick.DATA_LIST = new List<PutFlowClickDataReqData>();
                flowRecordClick.DATA_LIST.Add(new PutFlowClickDataReqData
                {
                    OPER_USER_ID = local.OPER_USER_ID,
                    PHONE_NUM = local.PHONE_NUM,
                    IMEI = local.IMEI,
                    PACKAGE_COMMAND = local.PACKAGE_COMMAND,
                    PACKAGE_COMMAND_NAME = local.PACKAGE_COMMAND_NAME,
                    CLIENT_DEAL_DATE = local.CLIENT_DEAL_DATE.ToString("yyyy-MM-dd HH:mm:ss"),
                    CLIENT_VERSION = local.CLIENT_VERSION
                });
                return  WebDataProvider.GetInstance()
                    .PutFlowClickData(flowRecordClick);
            }

            PutFlowGiveDataReq flowRecordGive = new PutFlowGiveDataReq();
            flowRecordGive.VERIFY_CODE = Guid.NewGuid().ToString();
            flowRecordGive.DATA_LIST = new List<PutFlowGiveDataReqData>();
            flowRecordGive.DATA_LIST.Add(new PutFlowGiveDataReqData
            {
                OPER_USER_ID = local.OPER_USER_ID,
                PHONE_NUM = local.PHONE_NUM,
                IMEI = local.IMEI,
                PACKAGE_COMMAND = local.PACKAGE_COMMAND,
                PACKAGE_COMMAND_NAME = local.PACKAGE_COMMAND_NAME,
                CLIENT_DEAL_DATE = local.CLIENT_DEAL_DATE.ToString("yyyy-MM-dd HH:mm:ss"),
                CLIENT_VERSION = local.CLIENT_VERSION
            });
            return WebDataProvider.GetInstance()
                .PutFlowGiveData(flowRecordGive);
            
        }

        /// <summary>
        /// Success callback for flow records: marks the record with UPLOADED_VERSION.
        /// </summary>
        private void SucceededMMFlowRecord(object o)
        {
            LocalMMFlowRecord local = o as LocalMMFlowRecord;
            
            local.Mark(LocalMMFlowRecord.UPLOADED_VERSION);
            
        }
        #endregion
    }
}
