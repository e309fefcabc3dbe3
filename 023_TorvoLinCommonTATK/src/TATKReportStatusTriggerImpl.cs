/*
 * Status triggers that tie a task's ReportWorker to its life cycle. At Startup the worker builds
 * its reporter. Each final status (Succeed, Failed, Error, Timeout, Shutdown) goes through
 * TTReportTrigger.Report with the matching reporter interface, while Dispose, Cancel and Stop pass
 * no callback and only release the worker. Since Report takes the "ReportWorker" entry out of the
 * task's container, whichever final status arrives first consumes it and any later one finds
 * nothing. Each trigger's StatusArray lists the status names it answers.
 */
using System;
using System.Windows.Forms;
using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// Shared flow of the report triggers: the ReportWorker is removed so only the first final
    /// status reports, the reporter is called on the GUI thread, and the worker is disposed.
    /// </summary>
    internal static class TTReportTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// R is the reporter interface to call. The callback's bool result is ignored. Example:
        /// with R = ITTSucceedReporter and a Reporter that only implements ITTFailedReporter, the
        /// cast yields null and nothing is called, but the worker is still removed and disposed.
        /// </summary>
        public static void Report<R>(object task, Func<R, bool> report) where R : class
        {
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            // Taking the worker out instead of reading it means a second final status for the same
            // task stops here.
            ITTReportWorker reportWorker = instance.RemoveObject<ITTReportWorker>("ReportWorker");
            if (reportWorker == null)
            {
                return;
            }
            R reporter = reportWorker.Reporter as R;
            if (reporter != null && report != null)
            {
                // Invoke runs the delegate on the GUI thread and waits for it, so the worker below
                // is disposed only after the report has finished.
                TATKConfiguration.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate
                {
                    try
                    {
                        report(reporter);
                    }
                    catch (Exception e)
                    {
                        // A failing reporter is only logged, so disposal below still happens.
                        log.Error(e, "汇报任务结果时发生错误: Reporter: {0}", reporter.GetType().FullName);
                    }
                }));
            }
            // Runs even when no reporter matched or report is null, which is the whole effect for
            // Dispose, Cancel and Stop.
            reportWorker.Dispose();
        }
    }

    /// <summary>
    /// On Startup, lets the ReportWorker create its reporter and bind the task.
    /// </summary>
    public class TTReportStartupStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return new string[] { "Startup" }; }
        }

        public void OnStatus(object task)
        {
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTReportWorker reportWorker = null;
            // Only reads the worker and leaves it in place, so a later final status can still find
            // and report through it.
            instance.TryGetObject("ReportWorker", out reportWorker);
            if (reportWorker == null)
            {
                return;
            }
            reportWorker.Startup(task);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// On Dispose, Cancel or Stop, drops the ReportWorker without reporting.
    /// </summary>
    public class TTReportDisposeStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return new string[] { "Dispose", "Cancel", "Stop" }; }
        }

        public void OnStatus(object task)
        {
            // With R = object any reporter passes the cast, but the null callback skips the call,
            // so only removal and disposal happen.
            TTReportTrigger.Report<object>(task, null);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// On Succeed, calls OnSucceed if the reporter implements ITTSucceedReporter.
    /// </summary>
    public class TTReportSucceedStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return new string[] { "Succeed" }; }
        }

        public void OnStatus(object task)
        {
            TTReportTrigger.Report<ITTSucceedReporter>(task, r => r.OnSucceed(task));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// On Failed, calls OnFailed through ITTFailedReporter.
    /// </summary>
    public class TTReportFailedStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return new string[] { "Failed" }; }
        }

        public void OnStatus(object task)
        {
            TTReportTrigger.Report<ITTFailedReporter>(task, r => r.OnFailed(task));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// On Error, calls OnError through ITTErrorReporter.
    /// </summary>
    public class TTReportErrorStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return new string[] { "Error" }; }
        }

        public void OnStatus(object task)
        {
            TTReportTrigger.Report<ITTErrorReporter>(task, r => r.OnError(task));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// On Timeout, calls OnTimeout through ITTTimeoutReporter; TTTimeoutCheckerImpl sets this
    /// status when IsError is true.
    /// </summary>
    public class TTReportTimeoutStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return new string[] { "Timeout" }; }
        }

        public void OnStatus(object task)
        {
            TTReportTrigger.Report<ITTTimeoutReporter>(task, r => r.OnTimeout(task));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// On Shutdown, calls OnShutdown through ITTShutdownReporter.
    /// </summary>
    public class TTReportShutdownStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return new string[] { "Shutdown" }; }
        }

        public void OnStatus(object task)
        {
            TTReportTrigger.Report<ITTShutdownReporter>(task, r => r.OnShutdown(task));
        }

        public void Dispose()
        {
        }
    }
}
