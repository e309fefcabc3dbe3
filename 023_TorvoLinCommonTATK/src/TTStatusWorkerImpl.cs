/*
 * Dispatches a task's status changes to the registered triggers. Each trigger gets a fresh GUID id
 * and is listed under every status in its StatusArray, or under "ALL" when it gives none. OnStatus
 * calls the "ALL" list and then the list for the current status, each trigger in registration
 * order and each inside its own try. The constructor registers the built-in triggers, and Dispose
 * disposes every trigger.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NLog;

namespace TorvoLin.Common.TATK
{
    public class TTStatusWorkerImpl : ITTStatusWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps each id to its trigger; the status lists hold ids, so a trigger listed under
        /// several statuses is stored once and disposed once.
        /// </summary>
        private Dictionary<string, ITTStatusTrigger> __IdDictionary = new Dictionary<string, ITTStatusTrigger>();
        /// <summary>
        /// Maps a status name to a List&lt;string&gt; of trigger ids in registration order; values
        /// are typed object and cast back on use.
        /// </summary>
        private Dictionary<string, object> __StatusDictionary = new Dictionary<string, object>();
        private string __Status;
        public string Status
        {
            get { return __Status; }
            // Setting Status notifies no one; the owner calls OnStatus afterwards, as
            // TTInstanceImpl.UpdateStatus does.
            set { __Status = value; }
        }

        public string Name
        {
            get { return "StatusWorker"; }
        }

        public void AddTrigger(ITTStatusTrigger param)
        {
            if (param == null)
            {
                return;
            }
            List<string> sm = new List<string>();
            string[] asa = param.StatusArray;
            // A null or empty status list means the trigger wants every status.
            if (asa == null || asa.Length < 1)
            {
                sm.Add("ALL");
            }
            else
            {
                sm.AddRange(asa);
            }
            if (sm.Count < 1)
            {
                return;
            }
            // Duplicates are removed, so a trigger listing "Startup" twice is still called once
            // per Startup.
            List<string> ssl = sm.Distinct().ToList();
            if (ssl == null)
            {
                return;
            }
            if (ssl.Count < 1)
            {
                return;
            }
            // Registering the same trigger object twice gives it two ids, and it is then called
            // and disposed twice.
            string id = Guid.NewGuid().ToString();
            __IdDictionary.Add(id, param);
            foreach (string s in ssl)
            {
                List<string> sid = null;
                if (__StatusDictionary.ContainsKey(s))
                {
                    sid = __StatusDictionary[s] as List<string>;
                }
                else
                {
                    sid = new List<string>();
                    __StatusDictionary.Add(s, sid);
                }
                sid.Add(id);
            }
        }

        public void OnStatus(object param)
        {
            if (param == null)
            {
                return;
            }
            ITTInstance tti = param as ITTInstance;
            if (tti == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(__Status))
            {
                return;
            }
            // A status literally named "ALL" runs the ALL list once and logs a warning, instead of
            // running that list twice.
            if (__Status == "ALL")
            {
                log.Warn("请不要使用该任务状态: Status: ALL");
                OnStatus(__Status, param);
            }
            else
            {
                // For "Startup", every ALL trigger runs first, then the Startup-only singleton
                // trigger.
                OnStatus("ALL", param);
                OnStatus(__Status, param);
            }
        }

        public void Dispose()
        {
            if (__IdDictionary != null)
            {
                if (__IdDictionary.Count > 0)
                {
                    foreach (ITTStatusTrigger tst in __IdDictionary.Values)
                    {
                        try
                        {
                            tst.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Type tt = tst.GetType();
                            string ts = tt.FullName;
                            log.Error(ex, "任务触发器销毁失败: Trigger: {0}", ts);
                        }
                    }
                    __IdDictionary.Clear();
                }
                // After Dispose both maps are null, so a later AddTrigger or OnStatus with a
                // status set throws.
                __IdDictionary = null;
            }
            if (__StatusDictionary != null)
            {
                if (__StatusDictionary.Count > 0)
                {
                    foreach (string s in __StatusDictionary.Keys)
                    {
                        List<string> sid = __StatusDictionary[s] as List<string>;
                        if (sid.Count > 0)
                        {
                            sid.Clear();
                        }
                    }
                    __StatusDictionary.Clear();
                }
                __StatusDictionary = null;
            }
        }

        public TTStatusWorkerImpl()
        {
            // The order of these calls is the order in which triggers in the same list run.
            AddTrigger(new TTUIDisposeStatusTriggerImpl());
            AddTrigger(new TTUIErrorStatusTriggerImpl());
            AddTrigger(new TTUIFailedStatusTriggerImpl());
            AddTrigger(new TTUITimeoutStatusTriggerImpl());
            AddTrigger(new TTUIStartupStatusTriggerImpl());
            AddTrigger(new TTUISucceedStatusTriggerImpl());
            AddTrigger(new TTUIShutdownStatusTriggerImpl());
            AddTrigger(new TTReportDisposeStatusTriggerImpl());
            AddTrigger(new TTReportErrorStatusTriggerImpl());
            AddTrigger(new TTReportFailedStatusTriggerImpl());
            AddTrigger(new TTReportTimeoutStatusTriggerImpl());
            AddTrigger(new TTReportStartupStatusTriggerImpl());
            AddTrigger(new TTReportSucceedStatusTriggerImpl());
            AddTrigger(new TTReportShutdownStatusTriggerImpl());
            AddTrigger(new TTResourceALLStatusTriggerImpl());
            AddTrigger(new TTSharedALLStatusTriggerImpl());
            AddTrigger(new TTSubALLStatusTriggerImpl());
            AddTrigger(new TTParentALLStatusTriggerImpl());
            AddTrigger(new TTTimeThreadALLStatusTriggerImpl());
            AddTrigger(new TTCheckThreadALLStatusTriggerImpl());
            AddTrigger(new TTTimerALLStatusTriggerImpl());
            AddTrigger(new TTMainALLStatusTriggerImpl());
            AddTrigger(new TTSingletonStartupStatusTriggerImpl());
            AddTrigger(new TTCancelALLStatusTriggerImpl());
        }

        private void OnStatus(string status, object task)
        {
            List<string> sid = null;
            // An unknown status has no list, so nothing runs.
            if (__StatusDictionary.ContainsKey(status))
            {
                sid = __StatusDictionary[status] as List<string>;
            }
            if (sid == null)
            {
                return;
            }
            if (sid.Count < 1)
            {
                return;
            }
            foreach (string s in sid)
            {
                ITTStatusTrigger tts = null;
                if (__IdDictionary.ContainsKey(s))
                {
                    tts = __IdDictionary[s];
                }
                else
                {
                    // An id without a trigger is logged and skipped.
                    log.Error("无法获取指定ID的触发器: Id: {0}", s);
                }
                if (tts == null)
                {
                    continue;
                }
                try
                {
                    // A trigger must not add triggers for the status being dispatched: this list
                    // is being enumerated, and changing it makes the loop throw outside the try.
                    tts.OnStatus(task);
                }
                catch (Exception ex)
                {
                    Type tt = tts.GetType();
                    string ts = tt.FullName;
                    log.Error(ex, "任务状态触发器调用错误: Trigger: {0}", ts);
                }
            }
        }
    }
}
