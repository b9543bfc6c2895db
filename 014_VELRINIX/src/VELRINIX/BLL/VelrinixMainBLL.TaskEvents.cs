/*
 * Turns task-manager events into messages for the UI layer and, for some of them, into Countly
 * analytics events. Each task handler first ignores a null argument or a null Task. It then copies
 * the task's fields into one string dictionary, wraps that dictionary in a one-element list, turns
 * the list into a string with BuildResultJson(true, ...) and passes the string to metro_Action
 * under an action name specific to that handler. The added, succeeded and failed handlers also
 * record a Countly event, but only for non-silent tasks whose TaskType is Tasking. The only shared
 * state these methods touch is taskManager.CustomPhoneNumber, which UpdateCustomPhoneNumber sets.
 */
using System;
using System.Collections.Generic;
using DynaimicInterface.SolidTaskUtils;
using Tools;

namespace VELRINIX.BLL
{
    public abstract partial class VelrinixMainBLL
    {
        #region 所有任务操作事件
        /// <summary>
        /// NoInlining stops the JIT from inlining this handler, so it keeps its own stack frame;
        /// every method in this region carries the same attribute.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnTaskCompleted(object e, TaskArgs o)
        {
            // Unlike the other handlers, this guard also skips silent tasks, so a silent task gets
            // neither the UI message nor the analytics event.
            if (o != null && o.Task != null && !o.Task.IsSilent)
            {
                // Dictionary.Add throws on a repeated key, so each key may be added only once;
                // null values, such as a task without an IconUrl, are accepted.
                Dictionary<string, string> task = new Dictionary<string, string>();
                task.Add("ID", o.Task.ID);
                // NAME is a fixed literal and is added only in this handler's payload; the other
                // handlers leave NAME out.
                task.Add("NAME", "应用大师");
                task.Add("CHANNEL", "");
                task.Add("KEY_A", "VALUE_A");
                task.Add("KEY_B", "VALUE_B");
                task.Add("WEIGHT", "");
                task.Add("TEMPLATE_ID", o.Task.TemplateId);
                task.Add("TEMPLATE_NAME", o.Task.Name);
                task.Add("TYPE", o.Task.PhoneType);
                task.Add("RESOURCE", o.Task.ResourceType);
                task.Add("VERSION", o.Task.Version);
                task.Add("SIZE", o.Task.Size);
                task.Add("IMG", o.Task.IconUrl);
                task.Add("FBSFILEPATH", o.Task.FilePath);
                // BuildResultJson takes a list even though there is always exactly one task here,
                // so all handlers send the same list shape.
                List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
                lDics.Add(task);
                string s = BuildResultJson(true, lDics);
                // The JSON string is passed as the single element of the argument array, under the
                // action name SendVelrinixTaskInfo.
                metro_Action("SendVelrinixTaskInfo", new object[] { s });

                // Analytics are recorded only for the Tasking download type; any other TaskType
                // still gets the UI message above.
                if (o.Task.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    // countly统计
                    CountlySDK.Segmentation segmentation = new CountlySDK.Segmentation()
                   {
                       //用户ID
                       {"user_id",MonitorInfo.GetInstance().UserId},
                       //应用ID
                       {"obj_id",o.Task.AppIdForOrder},
                       //PC客户端ID
                       {"pc_id",MonitorInfo.GetInstance().ClientTypeId},
                       //机型
                       {"phone_type",o.Task.PhoneType}                        
                   };
                    // An enum's ToString yields the member name, so the event is recorded under
                    // the name "install_task_add".
                    CountlySDK.Countly.RecordEvent(CountlySDK.CountlyEventEnum.install_task_add.ToString(), segmentation, false);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReportTaskQueued(object e, TaskArgs o)
        {
            // There is no IsSilent check here, so silent tasks are reported too.
            if (o != null && o.Task != null)
            {
                Dictionary<string, string> task = new Dictionary<string, string>();
                // STATUS is the empty string, which sets this payload apart from the downloaded,
                // failed, cancelled and push payloads.
                task.Add("STATUS", "");
                task.Add("CHANNEL", "");
                task.Add("KEY_A", "VALUE_A");
                task.Add("KEY_B", "VALUE_B");
                task.Add("WEIGHT", "");
                task.Add("ID", o.Task.ID);
                task.Add("TEMPLATE_ID", o.Task.TemplateId);
                task.Add("TEMPLATE_NAME", o.Task.Name);
                task.Add("TYPE", o.Task.PhoneType);
                task.Add("RESOURCE", o.Task.ResourceType);
                task.Add("VERSION", o.Task.Version);
                task.Add("SIZE", o.Task.Size);
                task.Add("IMG", o.Task.IconUrl);
                task.Add("FBSFILEPATH", o.Task.FilePath);
                List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
                lDics.Add(task);
                string s = BuildResultJson(true, lDics);
                // The payload goes out under SendVelrinixTaskDownLoadStatus.
                metro_Action("SendVelrinixTaskDownLoadStatus", new object[] { s });
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReportInstallProgress(object e, TaskArgs o)
        {
            // This handler reports progress only and records no analytics event.
            if (o != null && o.Task != null)
            {
                Dictionary<string, string> task = new Dictionary<string, string>();
                // The progress value is joined with a percent sign by string concatenation, so an
                // InstallProgress of 45 is sent as "45%".
                task.Add("PROGRESS", o.Task.InstallProgress + "%");
                task.Add("CHANNEL", "");
                task.Add("KEY_A", "VALUE_A");
                task.Add("KEY_B", "VALUE_B");
                task.Add("WEIGHT", "");
                task.Add("ID", o.Task.ID);
                task.Add("TEMPLATE_ID", o.Task.TemplateId);
                task.Add("TEMPLATE_NAME", o.Task.Name);
                task.Add("TYPE", o.Task.PhoneType);
                task.Add("RESOURCE", o.Task.ResourceType);
                task.Add("VERSION", o.Task.Version);
                task.Add("SIZE", o.Task.Size);
                task.Add("IMG", o.Task.IconUrl);
                task.Add("FBSFILEPATH", o.Task.FilePath);
                List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
                lDics.Add(task);
                string s = BuildResultJson(true, lDics);
                // The payload goes out under SendVelrinixTaskProgressChanged.
                metro_Action("SendVelrinixTaskProgressChanged", new object[] { s });
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReportTaskDownloaded(object e, TaskArgs o)
        {
            if (o != null && o.Task != null)
            {
                Dictionary<string, string> task = new Dictionary<string, string>();
                // The payload is marked STATUS_DOWNLOADED, but its action name below reports a
                // successful install to the virtual phone.
                task.Add("STATUS", "STATUS_DOWNLOADED");
                task.Add("CHANNEL", "");
                task.Add("KEY_A", "VALUE_A");
                task.Add("KEY_B", "VALUE_B");
                task.Add("WEIGHT", "");
                task.Add("ID", o.Task.ID);
                task.Add("TEMPLATE_ID", o.Task.TemplateId);
                task.Add("TEMPLATE_NAME", o.Task.Name);
                task.Add("TYPE", o.Task.PhoneType);
                task.Add("RESOURCE", o.Task.ResourceType);
                task.Add("VERSION", o.Task.Version);
                task.Add("SIZE", o.Task.Size);
                task.Add("IMG", o.Task.IconUrl);
                task.Add("FBSFILEPATH", o.Task.FilePath);
                List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
                lDics.Add(task);
                string s = BuildResultJson(true, lDics);
                metro_Action("SendVelrinixInstallTaskToVirtualPhoneSucceed", new object[] { s });

                // IsSilent is checked only for analytics; the UI message above is sent for silent
                // tasks as well.
                if (!o.Task.IsSilent && o.Task.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    // countly统计
                    CountlySDK.Segmentation segmentation = new CountlySDK.Segmentation()
                   {
                       //用户ID
                       {"user_id",MonitorInfo.GetInstance().UserId},
                       //应用ID
                       {"obj_id",o.Task.AppIdForOrder},
                       //PC客户端ID
                       {"pc_id",MonitorInfo.GetInstance().ClientTypeId},
                       //机型
                       {"phone_type",o.Task.PhoneType},
                   };
                    // The event is recorded under the name install_task_success.
                    CountlySDK.Countly.RecordEvent(CountlySDK.CountlyEventEnum.install_task_success.ToString(), segmentation, false);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReportTaskFailed(object e, TaskArgs o)
        {
            // Like the downloaded handler, this one sends the UI message for every non-null task
            // and leaves analytics to the non-silent Tasking case.
            if (o != null && o.Task != null)
            {
                Dictionary<string, string> task = new Dictionary<string, string>();
                // STATUS_FAILED is the only marker of failure in the payload; the cause is in the
                // field set below.
                task.Add("STATUS", "STATUS_FAILED");
                task.Add("CHANNEL", "");
                task.Add("KEY_A", "VALUE_A");
                task.Add("KEY_B", "VALUE_B");
                // The failure reason travels in the WEIGHT field, not in STATUS; whatever reads
                // SendVelrinixInstallTaskToVirtualPhoneFailed has to look there for the error text.
                task.Add("WEIGHT", o.Task.ErrorInfo);
                task.Add("ID", o.Task.ID);
                task.Add("TEMPLATE_ID", o.Task.TemplateId);
                task.Add("TEMPLATE_NAME", o.Task.Name);
                task.Add("TYPE", o.Task.PhoneType);
                task.Add("RESOURCE", o.Task.ResourceType);
                task.Add("VERSION", o.Task.Version);
                task.Add("SIZE", o.Task.Size);
                task.Add("IMG", o.Task.IconUrl);
                task.Add("FBSFILEPATH", o.Task.FilePath);
                List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
                lDics.Add(task);
                string s = BuildResultJson(true, lDics);
                // The payload goes out under SendVelrinixInstallTaskToVirtualPhoneFailed.
                metro_Action("SendVelrinixInstallTaskToVirtualPhoneFailed", new object[] { s });

                // The same silent and Tasking conditions as for the success event apply here.
                if (!o.Task.IsSilent && o.Task.TaskType == NewTask.DownloadTaskType.Tasking)
                {
                    // countly统计
                    CountlySDK.Segmentation segmentation = new CountlySDK.Segmentation()
                    {
                        //用户ID
                        {"user_id",MonitorInfo.GetInstance().UserId},
                        //应用ID
                        {"obj_id",o.Task.AppIdForOrder},
                        //PC客户端ID
                        {"pc_id",MonitorInfo.GetInstance().ClientTypeId},
                        //机型
                        {"phone_type",o.Task.PhoneType},
                        {"error_code",o.Task.ErrorInfo}
                    };
                    // Besides the usual four segments, this event carries error_code, the same
                    // ErrorInfo text that goes into WEIGHT, so analytics and UI see the same
                    // failure reason.
                    CountlySDK.Countly.RecordEvent(CountlySDK.CountlyEventEnum.install_task_failed.ToString(), segmentation, false);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReportTaskCancelled(object e, TaskArgs o)
        {
            // Cancellation records no analytics event and has no IsSilent check.
            if (o != null && o.Task != null)
            {
                Dictionary<string, string> task = new Dictionary<string, string>();
                // The payload is marked STATUS_CANCELLED but goes out under
                // SendVelrinixTaskDeleted.
                task.Add("STATUS", "STATUS_CANCELLED");
                task.Add("CHANNEL", "");
                task.Add("KEY_A", "VALUE_A");
                task.Add("KEY_B", "VALUE_B");
                task.Add("WEIGHT", "");
                task.Add("ID", o.Task.ID);
                task.Add("TEMPLATE_ID", o.Task.TemplateId);
                task.Add("TEMPLATE_NAME", o.Task.Name);
                task.Add("TYPE", o.Task.PhoneType);
                task.Add("RESOURCE", o.Task.ResourceType);
                task.Add("VERSION", o.Task.Version);
                task.Add("SIZE", o.Task.Size);
                task.Add("IMG", o.Task.IconUrl);
                task.Add("FBSFILEPATH", o.Task.FilePath);
                List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
                lDics.Add(task);
                string s = BuildResultJson(true, lDics);
                metro_Action("SendVelrinixTaskDeleted", new object[] { s });
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdateCustomPhoneNumber(object e, EventArgs o)
        {
            // The "as string" cast gives null when FilterPhones holds anything other than a
            // string, so CustomPhoneNumber is cleared instead of an exception being thrown.
            taskManager.CustomPhoneNumber = GetValue("FilterPhones", null) as string;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReportTaskPushStatus(object e, TaskArgs o)
        {
            if (o != null && o.Task != null)
            {
                Dictionary<string, string> task = new Dictionary<string, string>();
                // This handler uses STATUS_PUSH as its own status value and records no analytics
                // event.
                task.Add("STATUS", "STATUS_PUSH");
                task.Add("CHANNEL", "");
                task.Add("KEY_A", "VALUE_A");
                task.Add("KEY_B", "VALUE_B");
                // As in the failure report, ErrorInfo travels in WEIGHT.
                task.Add("WEIGHT", o.Task.ErrorInfo);
                task.Add("ID", o.Task.ID);
                task.Add("TEMPLATE_ID", o.Task.TemplateId);
                task.Add("TEMPLATE_NAME", o.Task.Name);
                task.Add("TYPE", o.Task.PhoneType);
                task.Add("RESOURCE", o.Task.ResourceType);
                task.Add("VERSION", o.Task.Version);
                task.Add("SIZE", o.Task.Size);
                task.Add("IMG", o.Task.IconUrl);
                task.Add("FBSFILEPATH", o.Task.FilePath);
                List<Dictionary<string, string>> lDics = new List<Dictionary<string, string>>();
                lDics.Add(task);
                string s = BuildResultJson(true, lDics);
                // This action name is used whatever value PushStatus has; the handler does not
                // branch on it.
                metro_Action("SendVelrinixPushInstallTaskToVirtualPhoneFailed", new object[] { s });
                // PushStatus is written only to standard output, joined to the task name with
                // "==", and is not part of the payload sent to metro_Action.
                Console.WriteLine(o.Task.Name + "==" + o.Task.PushStatus);
            }
        }
        #endregion
    }
}
