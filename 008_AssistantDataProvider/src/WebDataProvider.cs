/*
 * Wraps calls to the SampOutWebService SOAP proxy for work orders, club members, app download and
 * install reports, phone model lookup, update packages and flow data. Most calls follow one path:
 * the request object is turned into text with ToString, encrypted and Base64-encoded by
 * DataEncipherment, sent through a proxy method, then the reply is decrypted and parsed with
 * BaseRsp.FromString. Each call gets a fresh proxy from CreateSampOutWebService, which retries
 * construction and applies the URL from SampOutWebServiceUrl and the ServiceTimeout field.
 * Synchronous methods return null when anything fails. The asynchronous variants report through
 * callbacks and run in one of three ways: on the thread pool through RunServiceTask, on a new
 * thread with a retry loop, or through the proxy's event-based Async methods.
 */
using System;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using WebDataType;
using Tools;
using log4net;
using DynaimicInterface;
using System.IO;
using System.Threading;
using Logger;
using EnciphermentUtils;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace AssistantDataProvider
{
    /// <summary>
    /// Callers obtain the shared object through GetInstance. Its mutable state is
    /// WorkOrderWebServiceUrl and ServiceTimeout, which each new proxy reads at creation time, so a
    /// change affects later calls but not ones already in flight.
    /// </summary>
    public class WebDataProvider
    {
        /// <summary>
        /// A synchronous service call that returns null to mean failure; RunServiceTask keeps
        /// invoking it until it gets a non-null result.
        /// </summary>
        private delegate BaseRsp ServiceTask();
        public delegate void OnCreateOrderComplete(CreateOrderRsp rsp);
        public delegate void OnCompleteOrderComplete(bool rsp);
        public delegate void OnCreateClubMemberComplete(BaseRsp rsp);
        /// <summary>
        /// Receives the last result from a ServiceTask, which is null if every attempt failed.
        /// </summary>
        private delegate void ServiceTaskDone(BaseRsp rsp);

        // 工单webService 的Url
        public string WorkOrderWebServiceUrl;

        // 线下工单webService 的Url
        public string SampOutWebServiceUrl
        {
            // The file is read again on every access, and NewSampOutWebService reads this property
            // for each proxy, so editing the file changes the endpoint for the next call without a
            // restart.
            get
            {
                // The file name comes from CGUvlRPKKJ(14026) and sits under the folder returned by
                // CommonHelper.GetMyDocumentPathOrCurrentDrivePath.
                string filepath = Path.Combine(CommonHelper.GetMyDocumentPathOrCurrentDrivePath(), yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14026));
                string ret;
                if (File.Exists(filepath))
                {
                    using (StreamReader sr = new StreamReader(filepath))
                    {
                        // The whole file content is used as the URL exactly as read, with no
                        // trimming, so any surrounding whitespace or line break becomes part of
                        // it.
                        ret = sr.ReadToEnd();
                    }
                }
                else
                {
                    // When the file is absent, the value from CGUvlRPKKJ(14058) is used instead.
                    return yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14058);
                }
                return ret;
            }
        }

        /// <summary>
        /// This is in milliseconds and is copied to each proxy's Timeout when it is created, so
        /// 30000 lets one SOAP call run for up to 30 seconds.
        /// </summary>
        public int ServiceTimeout = 30000;

        private static WebDataProvider instance = null;

        /// <summary>
        /// The singleton is created lazily on the first call.
        /// </summary>
        public static WebDataProvider GetInstance()
        {
            if (instance == null)
            {
                // This is set once, before the first instance exists, and applies process-wide.
                // HTTP POSTs then send their body at once instead of first waiting for a
                // 100-Continue reply from the server.
                ServicePointManager.Expect100Continue = false;
                instance = new WebDataProvider();
            }
            return instance;
        }

        int GetServiceTimeout()
        {
            return ServiceTimeout;
        }

        /// <summary>
        /// Runs the task on a thread-pool thread and retries it. The loop stops at the first
        /// non-null result, after 10 attempts, or when a failed attempt ends with more than
        /// waitTime milliseconds gone since the start. Example with waitTime 60000 and attempts
        /// that each fail after the 30000 ms timeout: the first ends near 30000 ms, which is not
        /// over the limit, and the second ends just past 60000 ms, so the loop stops after two
        /// attempts. Attempts that fail at once can use up all 10 tries.
        /// </summary>
        private void RunServiceTask(ServiceTask task, ServiceTaskDone onTaskDone, long waitTime)
        {
            ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                BaseRsp br = null;
                // Environment.TickCount counts milliseconds; the difference with the start tick
                // gives the elapsed time that is checked after each failed attempt.
                var beginTick = System.Environment.TickCount;

                for (int i = 0; i < 10; i++)
                {
                    br = task.Invoke();
                    if (br != null)
                    {
                        break;
                    }
                    else if (System.Environment.TickCount - beginTick > waitTime)
                    {
                        break;
                    }
                }

                // The callback runs on the pool thread, not on the thread that started the task.
                // It is given null if no attempt succeeded.
                onTaskDone.Invoke(br);
            });
        }

        private static WebProxy proxy = null;

        /// <summary>
        /// Queries with the default flag from CGUvlRPKKJ(14200). create_order uses this as its
        /// first stage.
        /// </summary>
        public GetWorkOrderIdRsp getWorkOrderId()
        {
            return QueryWorkOrderId(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14200));
        }

        /// <summary>
        /// 获取工单(带标记的), flag长度为4
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public WebDataType.GetWorkOrderIdRsp GetWorkOrderIdWithFlag(string flag)
        {
            // A null or empty flag is replaced with the value from CGUvlRPKKJ(14212). Passing the
            // empty string through would not trigger the parameter default of QueryWorkOrderId.
            if (string.IsNullOrEmpty(flag))
            {
                return QueryWorkOrderId(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14212));
            }
            return QueryWorkOrderId(flag);
        }

        /// <summary>
        /// CreateSampOutWebService is called outside the try, so an exception from it reaches the
        /// caller. Any failure inside the try, or an empty reply, gives null.
        /// </summary>
        private GetWorkOrderIdRsp QueryWorkOrderId(string flag = "SAMP")
        {
            GetWorkOrderIdReq req = new GetWorkOrderIdReq(flag);
            GetWorkOrderIdRsp rsp = null;

            using (SampOutWebService.SampOutWebService ws = CreateSampOutWebService())
            {
                try
                {
                    // The request is encrypted with encStringPlusBase64, which is the variant
                    // without a header; other calls use encStringPlusBase64AndHeader.
                    var results = DataEncipherment.getInstance().decStringPlusBase64(
                        ws.getWorkOrderId(
                            DataEncipherment.getInstance().encStringPlusBase64(req.ToString())));
                    if (!string.IsNullOrEmpty(results))
                    {
                        // FromString is told the concrete response type, and its result is cast to
                        // that type.
                        rsp = (GetWorkOrderIdRsp)BaseRsp.FromString(typeof(GetWorkOrderIdRsp), results);
                    }
                }
                catch (Exception)
                {
                }
            }
            return rsp;
        }

        /// <summary>
        /// 创建新工单
        /// </summary>
        public CreateOrderRsp createOrderWithLocalInfo(CreateOrderReqWithLocalInfo req)
        {
            // Sends an order that already carries local information through createWorkOrder, using
            // the header-adding encryption. On failure it logs the request text and returns null.
            CreateOrderRsp rsp = null;

            SampOutWebService.SampOutWebService sampOutWebService = null;
            using (sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                        sampOutWebService.createWorkOrder(
                            DataEncipherment.getInstance().encStringPlusBase64AndHeader(req.ToString())));
                    if (!string.IsNullOrEmpty(results))
                    {
                        rsp = (CreateOrderRsp)BaseRsp.FromString(typeof(CreateOrderRsp), results);
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(string.Format(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14230), req.ToString()), e);
                }
            }

            return rsp;
        }


        /// <summary>
        /// Sends the request through attemperWorkOrder and parses the reply only as a plain
        /// BaseRsp. Its ERROR_ID is not checked here; the caller must inspect it.
        /// </summary>
        public BaseRsp commitOrderWithLocalInfo(AttempOrderReqWithLocalInfo req)
        {
            BaseRsp ret = null;

            SampOutWebService.SampOutWebService sampOutWebService = null;
            using (sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                        sampOutWebService.attemperWorkOrder(
                            DataEncipherment.getInstance().encStringPlusBase64AndHeader(req.ToString())));
                    if (!string.IsNullOrEmpty(results))
                    {
                        ret = BaseRsp.FromString(typeof(BaseRsp), results);
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(string.Format(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14300), req.ToString()), e);
                }
            }

            return ret;
        }

        /// <summary>
        /// 创建俱乐部会员。
        /// </summary>
        public void createClubMemberAsync(string workOrderId, string mobileNum, string custName, OnCreateClubMemberComplete onComplete)
        {
            // The synchronous call returns null on failure, which makes RunServiceTask retry it
            // within DefaultWaitTime. onComplete runs on a pool thread and receives null if every
            // attempt failed.
            RunServiceTask(delegate ()
            {
                return this.createClubMemberSync(workOrderId, mobileNum, custName);
            }, delegate (BaseRsp o)
            {
                onComplete(o);
            }, DefaultWaitTime);

            return;

        }

        /// <summary>
        /// This 60000 ms budget is given to every RunServiceTask call in this class.
        /// </summary>
        const long DefaultWaitTime = 60000;

        /// <summary>
        /// Returns null both for an empty reply and for an exception inside the try. Either case
        /// counts as a failed attempt when the method runs under RunServiceTask.
        /// </summary>
        public BaseRsp createClubMemberSync(string workOrderId, string mobileNum, string custName)
        {
            using (SampOutWebService.SampOutWebService ws = CreateSampOutWebService())
            {
                try
                {
                    CreateClubMemberReq req = new CreateClubMemberReq(workOrderId, mobileNum, custName);
                    var reqString = DataEncipherment.getInstance().encStringPlusBase64(req.ToString());
                    var retString = DataEncipherment.getInstance().decStringPlusBase64(ws.createClubMember(reqString));
                    if (!string.IsNullOrEmpty(retString))
                    {
                        return BaseRsp.FromString(typeof(BaseRsp), retString);
                    }
                }
                catch (Exception)
                {

                }
            }
            return null;
        }

        public void create_order(
            OrderInfo order_info,
            OnCreateOrderComplete on_complete)
        {

            // Runs in two stages. It first fetches a work order id with retries, and only then
            // creates the order under that id in a second retried task. on_complete receives the
            // created order or null. It runs on a pool thread, not on the caller's thread.
            RunServiceTask(
                this.getWorkOrderId,
                delegate (BaseRsp rsp)
                {

                    if (rsp != null)
                    {
                        // Only the null check guards this stage, so a work order id response that
                        // carries an error code still passes its WORK_ORDER_ID on to createOrder.
                        var workOrderId = (rsp as GetWorkOrderIdRsp).WORK_ORDER_ID;
                        RunServiceTask(
                        delegate ()
                        {
                            return this.createOrder(order_info, workOrderId);
                        },
                        delegate (BaseRsp innerO)
                        {
                            CreateOrderRsp innerRet = null;
                            if (innerO != null)
                            {

                                // createOrder returns either an accepted CreateOrderRsp or null,
                                // so innerRet is null whenever the creation stage failed.
                                innerRet = innerO as CreateOrderRsp;
                            }
                            on_complete(innerRet);
                        },
                        DefaultWaitTime);
                    }
                    else
                    {
                        on_complete(null);
                    }

                },
                DefaultWaitTime);

        }

        public void complete_order(
            string orderId,
            string oper_user_id,
            OnCompleteOrderComplete onComplete)
        {
            // The bool passed on is true only when a reply arrived and its ERROR_ID equals
            // CGUvlRPKKJ(114008). A missing reply and any other code both give false.
            RunServiceTask(
                delegate ()
                {
                    return this.completeOrder(orderId, oper_user_id);
                },
                delegate (BaseRsp o)
                {
                    bool ret = false;
                    if (o != null && o.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(114008)) == 0)
                    {
                        ret = true;
                    }
                    onComplete(ret);
                },
                DefaultWaitTime);

        }

        /// <summary>
        /// 提交线下工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseRsp SubmitWorkOrder(FullOrder order)
        {
            BaseRsp ret = null;

            using (SampOutWebService.SampOutWebService ws = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                        ws.submitWorkOrder(
                                    DataEncipherment.getInstance().encStringPlusBase64(
                                    order.ToString())));


                    if (!string.IsNullOrEmpty(results))
                    {
                        ret = BaseRsp.FromString(typeof(BaseRsp), results);
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14372) + e);
                }
            }

            return ret;
        }

        /// <summary>
        /// 提交V2版本的工单
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public BaseRsp SubmitWorkOrder(FullOrderV2 order)
        {
            BaseRsp ret = null;

            using (SampOutWebService.SampOutWebService ws = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                        ws.submitWorkOrderV21118(
                                    DataEncipherment.getInstance().encStringPlusBase64(
                                    order.ToString())));


                    if (!string.IsNullOrEmpty(results))
                    {
                        ret = BaseRsp.FromString(typeof(BaseRsp), results);
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14426) + e);
                }
            }

            return ret;
        }

        /// <summary>
        /// 创建新工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public CreateOrderRsp createOrder(WebDataType.OrderInfo orderInfo, string orderId)
        {
            CreateOrderRsp rsp = null;

            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    CreateOrderReq request = new CreateOrderReq(orderInfo);
                    request.WORK_ORDER_ID = orderId;

                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                    sampOutWebService.createWorkOrder(
                                                                        DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                        request.ToString())));

                    if (!string.IsNullOrEmpty(results))
                    {
                        CreateOrderRsp tmpRet = (CreateOrderRsp)BaseRsp.FromString(typeof(CreateOrderRsp), results);

                        // The null check on tmpRet must come first, because ERROR_ID is read only
                        // after it.
                        if (tmpRet != null && (tmpRet.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14484)) == 0 || tmpRet.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14490)) == 0))
                        {
                            rsp = tmpRet;
                        }
                    }
                    else
                    {
                        // Only an empty or null decrypted reply is logged here. A reply whose code
                        // is rejected returns null without a log entry.
                        Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14496));
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14572), e);
                }
            }

            return rsp;
        }

        /// <summary>
        /// 完成工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseRsp completeOrder(string orderId, string oper_user_id)
        {
            BaseRsp ret = null;

            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    var req = new AttempOrderReq();
                    req.WORK_ORDER_ID = orderId;
                    req.OPER_USER_ID = oper_user_id;
                    req.WORK_ORDER_STATE = 51;

                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                    sampOutWebService.attemperWorkOrder(
                                                                        DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                        req.ToString())));

                    // Unlike most methods here, this checks only for null, so an empty decrypted
                    // reply is still passed to BaseRsp.FromString.
                    if (results != null)
                    {
                        return BaseRsp.FromString(typeof(BaseRsp), results);
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14598));
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14678), e);
                }
            }

            return ret;
        }

        /// <summary>
        /// 上报软件是否安装成功
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseRsp UpdateDlTime(UpdateAppDlTimeReq req)
        {
            BaseRsp ret = null;

            SampOutWebService.SampOutWebService sampOutWebService = null;
            using (sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                        sampOutWebService.updateAppDownloadTime(
                                                                                DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                                                    req.ToString())));

                    if (!string.IsNullOrEmpty(results))
                    {
                        ret = BaseRsp.FromString(typeof(BaseRsp), results);
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(string.Format(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14708), req.ToString()), e);
                }
            }

            return ret;
        }

        public void UpdateDlTimeAsync(UpdateAppDlTimeReq req)
        {
            // This is a new Thread, not a pool thread, and no callback or result is given back.
            // The whole body runs only when c0ovOIwrKD(180) returns true.
            new Thread(delegate ()
            {
                if (yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(180))
                {
                    // One proxy is created and reused for all attempts. If its creation throws,
                    // the exception is not caught on this thread.
                    using (SampOutWebService.SampOutWebService ws = CreateSampOutWebService())
                    {
                        int tryCount = 5;
                        bool succeed = false;

                        // Because tryCount is tested before it is decremented, starting at 5 gives
                        // at most five attempts. The loop stops early once a reply carries the
                        // expected code.
                        while (tryCount-- > 0 && !succeed)
                        {
                            try
                            {
                                BaseRsp ret = null;
                                string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                                    ws.updateAppDownloadTime(
                                                                                            DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                                                        req.ToString())));

                                ret = BaseRsp.FromString(typeof(BaseRsp), results);
                                // Success means ERROR_ID equals CGUvlRPKKJ(114014). Exceptions and
                                // other codes just lead to the next attempt.
                                if (ret != null && ret.ERROR_ID == yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(114014))
                                {
                                    succeed = true;
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }
            }).Start();
        }

        /// <summary>
        /// 统计套装安装是否成功
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseRsp StatisticsAppInstall(StatisticsAppInstallReq req)
        {
            BaseRsp ret = null;

            SampOutWebService.SampOutWebService sampOutWebService = null;
            using (sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                        sampOutWebService.dealAppSetupResult(
                                                                                DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                                                    req.ToString())));

                    if (!string.IsNullOrEmpty(results))
                    {
                        ret = BaseRsp.FromString(typeof(BaseRsp), results);
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(string.Format(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14754), req.ToString()), e);
                }
            }

            return ret;
        }

        public void StatisticsAppInstallAsync(StatisticsAppInstallReq req)
        {
            // Same retry pattern as UpdateDlTimeAsync, but the gate works the other way round: the
            // thread returns at once when c0ovOIwrKD(184) is true.
            new Thread(delegate ()
            {
                if (yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(184))
                {
                    return;
                }

                using (SampOutWebService.SampOutWebService ws = CreateSampOutWebService())
                {
                    int tryCount = 5;
                    bool succeed = false;

                    while (tryCount-- > 0 && !succeed)
                    {
                        try
                        {
                            BaseRsp ret = null;
                            string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                                ws.dealAppSetupResult(
                                                                                        DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                                                    req.ToString())));

                            ret = BaseRsp.FromString(typeof(BaseRsp), results);
                            // Success is the code from CGUvlRPKKJ(114020). Five attempts without
                            // it end the thread silently.
                            if (ret != null && ret.ERROR_ID == yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(114020))
                            {
                                succeed = true;
                            }

                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }).Start();
        }

        /// <summary>
        /// 获取Mmzs数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MMOrderRsp GetMmzsData(MMOrderReq req)
        {

            // The reply is not checked for emptiness before parsing. The as cast yields null if
            // FromString returns something other than an MMOrderRsp, and any exception also gives
            // null.
            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                     sampOutWebService.getMmzsData(
                                                            DataEncipherment.getInstance().encStringPlusBase64(
                                                                                req.ToString())));

                    return BaseRsp.FromString(typeof(MMOrderRsp), results) as MMOrderRsp;
                }
                catch (Exception)
                {
                }

            }

            return null;
        }


        /// <summary>
        /// 上报Mmzs结果
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseRsp PutMmzsResult(MMOrderResultReq req)
        {
            // Uses encStringPlusBase64 without a header. The parsed reply is returned as is, with
            // no check on its ERROR_ID.
            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                        sampOutWebService.putMmzsResult(
                                                                            DataEncipherment.getInstance().encStringPlusBase64(
                                                                                                       req.ToString())));

                    return BaseRsp.FromString(typeof(BaseRsp), results);
                }
                catch (Exception)
                {

                }
            }
            return null;
        }


        /// <summary>
        /// 上报推送码
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseRsp PutFlowGiveData(PutFlowGiveDataReq req)
        {
            // Synchronous counterpart of PutFlowGiveDataAsync. It returns the parsed reply, or
            // null if an exception is thrown inside the try.
            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                        sampOutWebService.putFlowGiveData(
                                                                             DataEncipherment.getInstance().encStringPlusBase64(
                                                                                                       req.ToString())));

                    return BaseRsp.FromString(typeof(BaseRsp), results);
                }
                catch (Exception)
                {

                }
            }
            return null;
        }

        /// <summary>
        /// 上报点击数量
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseRsp PutFlowClickData(PutFlowClickDataReq req)
        {
            // Sends through putFlowGiveClickData; failure handling matches PutFlowGiveData.
            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                        sampOutWebService.putFlowGiveClickData(
                                                                            DataEncipherment.getInstance().encStringPlusBase64(
                                                                                                       req.ToString())));

                    return BaseRsp.FromString(typeof(BaseRsp), results);
                }
                catch (Exception)
                {

                }
            }
            return null;
        }

        /// <summary>
        /// 获取一个初始化好的SampOutWebService(失败重试5次)
        /// </summary>
        /// <returns></returns>
        SampOutWebService.SampOutWebService CreateSampOutWebService()
        {
            // Attempts to build a proxy up to five times, logging each exception message, for
            // example an IO error while reading the URL file. After the fifth failure it throws,
            // and most callers let that escape because their using statement sits outside their
            // try.
            int ctx = 5;

            while (ctx-- > 0)
            {
                try
                {
                    return NewSampOutWebService();
                }
                catch (System.Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14814) + e.Message);
                }
            }

            throw new System.Exception(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14864));
        }

        /// <summary>
        /// 获取一个初始化好的SampOutWebService
        /// </summary>
        /// <returns></returns>
        SampOutWebService.SampOutWebService NewSampOutWebService()
        {
            // The getter of SampOutWebServiceUrl reads the URL file here, once for each proxy.
            SampOutWebService.SampOutWebService res = new SampOutWebService.SampOutWebService();

            if (SampOutWebServiceUrl != null)
            {
                res.Url = SampOutWebServiceUrl;
            }
            // ServiceTimeout is read now, so a later change does not affect a proxy that already
            // exists.
            res.Timeout = GetServiceTimeout();

            return res;
        }

        /// <summary>
        /// Builds the work order proxy the same way, but takes its URL from the
        /// WorkOrderWebServiceUrl field instead of the file.
        /// </summary>
        AssistantDataProvider.WorkOrderWebService.WorkOrderWebService NewWorkOrderWebService()
        {
            AssistantDataProvider.WorkOrderWebService.WorkOrderWebService res =
                    new AssistantDataProvider.WorkOrderWebService.WorkOrderWebService();

            if (WorkOrderWebServiceUrl != null)
            {
                res.Url = WorkOrderWebServiceUrl;
            }
            res.Timeout = GetServiceTimeout();

            return res;
        }

        /// <summary>
        ///  执行Webservice的getMobileModel
        /// </summary>
        /// <param name="usbId">USB的ID</param>
        /// <param name="modelName">手机机型名称</param>
        /// <returns>成功时返回GetMobilePhoneIdRsp,失败返回null</returns>
        BaseRsp QueryMobileModel(string usbId, string modelName)
        {
            // Null arguments leave the request fields at their defaults. RUN_SYSTEM always comes
            // from CheckWinVersion.getOSInfo.
            GetMobileModelReq req = new GetMobileModelReq();
            if (usbId != null) { req.USB_ID = usbId; }
            if (modelName != null) { req.MOBILE_NAME = modelName; }
            req.RUN_SYSTEM = CheckWinVersion.getOSInfo();

            BaseRsp ret = null;
            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    BaseRsp tmpBaseRsp = null;

                    string results = string.Empty;

                    // When the OS text contains the marker from CGUvlRPKKJ(14926), one substring
                    // is replaced before sending. Apart from that, both branches make the same
                    // getMobileModel call.
                    if (req.RUN_SYSTEM.Contains(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14926)))
                    {
                        req.RUN_SYSTEM = req.RUN_SYSTEM.Replace(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14948), yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14970));
                        results = DataEncipherment.getInstance().decStringPlusBase64(
                                                sampOutWebService.getMobileModel(
                                                         DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                    req.ToString())));
                    }
                    else
                    {
                        results = DataEncipherment.getInstance().decStringPlusBase64(
                                                    sampOutWebService.getMobileModel(
                                                             DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                    req.ToString())));
                    }
                    Logger.Logger.GetLogger(this).DebugFormat(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(14992), results);
                    // The reply is first parsed as a plain BaseRsp to read its code. Only on the
                    // code from CGUvlRPKKJ(15040) is it parsed a second time as GetMobileModelRsp,
                    // which getPhoneInfo needs for MOBILE_PHONE_LIST.
                    tmpBaseRsp = BaseRsp.FromString(typeof(BaseRsp), results);
                    if (tmpBaseRsp != null)
                    {
                        ret = tmpBaseRsp;

                        if (tmpBaseRsp.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15040)) == 0)
                        {
                            GetMobileModelRsp tmpRet = (GetMobileModelRsp)BaseRsp.FromString(typeof(GetMobileModelRsp), results);
                            if (tmpRet != null)
                            {
                                // If the second parse gives null, the plain BaseRsp is returned
                                // instead, so callers must check the runtime type.
                                ret = tmpRet;
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15046), e);
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取手机升级包 
        /// </summary>
        /// <param name="modelId"></param>
        /// <returns></returns>
        public BaseRsp getUpdatePackageRsp(string modelId)
        {
            // Queries getPackageList for the given model id.
            GetUpdatePackageReq req = new GetUpdatePackageReq();
            req.MODEL_ID = modelId;

            BaseRsp ret = null;
            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {
                    BaseRsp tmpBaseRsp = null;

                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                sampOutWebService.getPackageList(
                                                         DataEncipherment.getInstance().encStringPlusBase64AndHeader(
                                                                                    req.ToString())));
                    // As in QueryMobileModel, the reply is upgraded to GetUpdatePackageRsp only
                    // when its code matches CGUvlRPKKJ(15084); otherwise the plain BaseRsp, or
                    // null, is returned.
                    tmpBaseRsp = BaseRsp.FromString(typeof(BaseRsp), results);
                    if (tmpBaseRsp != null)
                    {
                        ret = tmpBaseRsp;

                        if (tmpBaseRsp.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15084)) == 0)
                        {
                            GetUpdatePackageRsp tmpRet = (GetUpdatePackageRsp)BaseRsp.FromString(typeof(GetUpdatePackageRsp), results);
                            if (tmpRet != null)
                            {
                                ret = tmpRet;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15090), e);
                }
            }

            return ret;
        }


        /// <summary>  
        /// 取得常用安卓手机的站长佣金信息  
        /// </summary>  
        /// <returns></returns> 
        public PhoneInfo getCommonAndroidPhoneInfo()
        {
            // Looks up phone info with no USB id and the fixed model name from CGUvlRPKKJ(15132).
            return getPhoneInfo(null, yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15132));
        }


        /// <summary>
        /// 根据USB接口取得手机的站长佣金信息
        /// </summary>
        /// <param name="usbId"></param>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public PhoneInfo getPhoneInfo(string usbId, string modelName)
        {
            // When c0ovOIwrKD(76) is true, no request is sent and null is returned.
            if (yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.c0ovOIwrKD(76))
            {
                return null;
            }

            PhoneInfo ret = null;
            BaseRsp rsp = QueryMobileModel(usbId, modelName);
            // Null arguments and a null response are replaced with fixed placeholder strings in
            // the log line.
            Logger.Logger.GetLogger(this).InfoFormat(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15150),
                                                    (usbId == null ? yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15282) : usbId),
                                                    (modelName == null ? yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15294) : modelName),
                                                    (rsp == null ? yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15306) : rsp.ToString()));

            // The do/while(false) runs once and lets the success case leave through break.
            do
            {
                // Each ERROR_ID maps to a result. The success code with a phone list gives a new
                // PhoneInfo, and two other codes give the NOT_SUPPORTED and EXCEPTION sentinels. A
                // null response, any other code, or the success code without a list all give null.
                if (rsp != null)
                {
                    if (rsp.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15318)) == 0)
                    {
                        // The as cast is null if QueryMobileModel fell back to a plain BaseRsp.
                        GetMobileModelRsp rsp_1 = rsp as GetMobileModelRsp;
                        if (rsp_1 != null && rsp_1.MOBILE_PHONE_LIST != null)
                        {
                            ret = PhoneInfo.createPhoneInfo(rsp_1);
                            break;
                        }
                    }
                    else if (rsp.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15324)) == 0)
                    {
                        ret = PhoneInfo.NOT_SUPPORTED_PHONEINFO;
                    }
                    else if (rsp.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15330)) == 0)
                    {
                        ret = PhoneInfo.EXCEPTION_PHONEINFO;
                    }
                }
            } while (false);

            return ret;
        }

        /// <summary>
        /// 获取手机数据集
        /// </summary>
        /// <returns></returns>
        public BaseRsp getMobileSyncData()
        {
            // On success the result is upgraded to GetMobileDatasetRsp for the code from
            // CGUvlRPKKJ(15338); otherwise the plain BaseRsp, or null, is returned.
            BaseRsp ret = null;

            using (SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService())
            {
                try
                {

                    // The request argument is an empty string passed directly, without the
                    // encryption step the other calls use.
                    string results = DataEncipherment.getInstance().decStringPlusBase64(
                                                sampOutWebService.getMobileSynData(""));

                    if (results != null)
                    {
                        BaseRsp tmpBaseRsp = BaseRsp.FromString(typeof(BaseRsp), results);
                        if (tmpBaseRsp != null)
                        {
                            ret = tmpBaseRsp;
                            if (tmpBaseRsp.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15338)) == 0)
                            {
                                GetMobileDatasetRsp tmpRet = (GetMobileDatasetRsp)BaseRsp.FromString(typeof(GetMobileDatasetRsp), results);
                                if (tmpRet != null)
                                {
                                    ret = tmpRet;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(this).Error(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(15344) + e);
                }
            }

            return ret;
        }

        public delegate void OnQueryAppTransferCompleteDelegate(BaseRsp rsp);
        /// <summary>
        /// The proxy is created on a pool thread, and the call then uses the proxy's event-based
        /// appTransferAsync. The completion handler is attached before the call starts so the event
        /// cannot be missed, and onComplete runs from that event, not from this work item.
        /// </summary>
        public void queryAppTranferAsync(AppTransferReq req, OnQueryAppTransferCompleteDelegate onComplete)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate (object state)
                {

                    SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService();
                    sampOutWebService.appTransferCompleted += delegate (object sender, SampOutWebService.appTransferCompletedEventArgs e)
                    {
                        OnAppTransferCompleted(onComplete, sender, e);
                    };
                    string reqStr = DataEncipherment.getInstance().encStringPlusBase64AndHeader(req.ToString());
                    sampOutWebService.appTransferAsync(reqStr);

                });

        }

        /// <summary>
        /// e.Error is checked first because reading e.Result on a failed asynchronous call throws.
        /// A transport error, an empty reply or a parse failure gives null. A reply whose code
        /// matches CGUvlRPKKJ(114026) is upgraded to AppTransferRsp.
        /// </summary>
        static void OnAppTransferCompleted(OnQueryAppTransferCompleteDelegate onComplete, object sender, SampOutWebService.appTransferCompletedEventArgs e)
        {
            BaseRsp ret = null;
            if (e.Error == null)
            {
                string results = DataEncipherment.getInstance().decStringPlusBase64(e.Result);
                if (results != null)
                {
                    BaseRsp tmpBaseRsp = BaseRsp.FromString(typeof(BaseRsp), results);
                    if (tmpBaseRsp != null)
                    {
                        ret = tmpBaseRsp;
                        if (tmpBaseRsp.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(114026)) == 0)
                        {
                            AppTransferRsp tmpRet = (AppTransferRsp)BaseRsp.FromString(typeof(AppTransferRsp), results);
                            if (tmpRet != null)
                            {
                                ret = tmpRet;
                            }
                        }
                    }
                }
            }

            onComplete(ret);
        }

        public delegate void onRepUnknownModelCompleteDelegate(bool isSucceed);
        /// <summary>
        /// Follows the same event-based pattern as queryAppTranferAsync, but onComplete receives
        /// only a success flag.
        /// </summary>
        public void RepUnknownModelAsync(RepUnkownModelReq req, onRepUnknownModelCompleteDelegate onComplete)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate (object state)
                {

                    SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService();
                    sampOutWebService.repUnkownModelCompleted += delegate (object sender, SampOutWebService.repUnkownModelCompletedEventArgs e)
                    {
                        OnRepUnknownModelCompleted(onComplete, sender, e);
                    };
                    string reqStr = DataEncipherment.getInstance().encStringPlusBase64AndHeader(req.ToString());
                    sampOutWebService.repUnkownModelAsync(reqStr);

                });
        }

        /// <summary>
        /// The flag is true only when there is no error, the reply parses, and its ERROR_ID equals
        /// CGUvlRPKKJ(114032).
        /// </summary>
        static void OnRepUnknownModelCompleted(onRepUnknownModelCompleteDelegate onComplete, object sender, SampOutWebService.repUnkownModelCompletedEventArgs e)
        {
            bool succeed = false;
            if (e.Error == null)
            {
                string results = DataEncipherment.getInstance().decStringPlusBase64(e.Result);
                if (results != null)
                {
                    BaseRsp tmpRet = BaseRsp.FromString(typeof(BaseRsp), results);
                    if (tmpRet != null && tmpRet.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(114032)) == 0)
                    {
                        succeed = true;
                    }
                }
            }

            onComplete(succeed);
        }

        /// <summary>
        /// Event-based version of PutFlowGiveData. It uses the same encryption without a header, so
        /// both forms send the same payload.
        /// </summary>
        public void PutFlowGiveDataAsync(PutFlowGiveDataReq req, Action<bool> onComplete)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate (object state)
                {

                    SampOutWebService.SampOutWebService sampOutWebService = CreateSampOutWebService();
                    sampOutWebService.putFlowGiveDataCompleted += delegate (object sender, SampOutWebService.putFlowGiveDataCompletedEventArgs e)
                    {
                        OnPutFlowGiveDataCompleted(onComplete, sender, e);
                    };
                    string reqStr = DataEncipherment.getInstance().encStringPlusBase64(req.ToString());
                    sampOutWebService.putFlowGiveDataAsync(reqStr);

                });
        }

        /// <summary>
        /// Reports true only when the reply arrives without error and its code equals
        /// CGUvlRPKKJ(114038); every other outcome gives false.
        /// </summary>
        static void OnPutFlowGiveDataCompleted(Action<bool> onComplete, object sender, SampOutWebService.putFlowGiveDataCompletedEventArgs e)
        {
            bool succeed = false;
            if (e.Error == null)
            {
                string results = DataEncipherment.getInstance().decStringPlusBase64(e.Result);
                if (results != null)
                {
                    BaseRsp tmpRet = BaseRsp.FromString(typeof(BaseRsp), results);
                    if (tmpRet != null && tmpRet.ERROR_ID.CompareTo(yOwF2hIMnwQBqwewN8.EpfsILrWunK1d9tSvg.CGUvlRPKKJ(114038)) == 0)
                    {
                        succeed = true;
                    }
                }
            }

            onComplete(succeed);
        }
    }


}
